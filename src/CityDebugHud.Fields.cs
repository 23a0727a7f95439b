/*
 * Holds CityDebugHud's controls: buttons to hide the panel and to save, an image named
 * mustUploadImage and a timeToUploadSeconds text.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class CityDebugHud
{
    public UnityEngine.UI.Button hidePannelButton;
    public Image mustUploadImage;
    public UnityEngine.UI.Button saveButton;
    public UnityEngine.UI.Text timeToUploadSeconds;
}
