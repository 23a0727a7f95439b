/*
 * Public fields only: a camera Transform, min and max floats for camera Y and for MaxDistane, and
 * an AudioSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class WorldMapAudioSourceController
{
    public Transform cameraTransform;
    public float maxCameraY;
    public float maxMaxDistane;
    public float minCameraY;
    public float minMaxDistane;
    public AudioSource myAudioSource;
}
