/*
 * Declares SourceDelegate, a callback taking the source GameObject, and the button's audio clips,
 * fallback flag and disabled material.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class RebornButton
{
    public delegate void SourceDelegate(GameObject _source);
}

partial class RebornButton
{
    public AudioClip audioClip;
    public AudioClip defaultAudioClip;
    public Material disabledMat;
    public bool useDefaultAudioClipIfNull;
}
