/*
 * Holds the NPC manager's building lists, the debugNPCs count, the prefab array and the list of
 * NPC instances. Each list and array starts empty, not null.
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

public partial class CityNPCsManager
{
    public List<Building> buildings = new List<Building>();
    public int debugNPCs;
    public List<CityNPC> npcInstances = new List<CityNPC>();
    public GameObject[] npcPrefabs = new GameObject[0];
    public List<Building> selectedBuildings = new List<Building>();
}
