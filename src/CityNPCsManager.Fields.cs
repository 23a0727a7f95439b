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
    public List<Building> buildings;
    public int debugNPCs;
    public List<CityNPC> npcInstances;
    public GameObject[] npcPrefabs;
    public List<Building> selectedBuildings;
}
