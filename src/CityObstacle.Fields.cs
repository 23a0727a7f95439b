/*
 * Holds an obstacle's cost and resource collections, the woodObstacleSelected sound clip, and
 * integer x and y sizes.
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

public partial class CityObstacle
{
    public GFFResourcesCollection cost;
    public GFFResourcesCollection resource;
    public AudioClip woodObstacleSelected;
    public int xSize;
    public int ySize;
}
