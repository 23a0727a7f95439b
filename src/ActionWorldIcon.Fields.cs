/*
 * Declares ActionWorldIcon's public fields: the ActionController it refers to, two particle
 * systems, a camera Transform, an Image, and the numbers scale, yOffset and timeToRemove.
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

public partial class ActionWorldIcon
{
    public ActionController action;
    public ParticleSystem actionParticles;
    public Transform cameraTransform;
    public Image icon;
    public ParticleSystem instancedParticles;
    public float scale;
    public int timeToRemove;
    public float yOffset;
}
