/*
 * A mission button's assets and state: chained, rounds and survival materials with a flag
 * renderer, chest objects, removal sound and particles, a building position, time objects and
 * label, and an optional event date for a timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventMissionButton
{
    public Material chained;

    public ChestController chest;

    public GameObject chestGameObject;

    public GameObject chestLigth;

    public GameObject chestParticles;

    public DateTime? eventDateForTimer;

    public MeshRenderer flagMeshRenderer;


    public Vector3 positionToSetTheBuilding;

    public GameObject removeSinglePlayerParticles;

    public AudioClip removeSound;

    public Material rounds;

    public Material survival;

    public GameObject time;

    public EasyFontTextMesh timeLeftLabel;
}
