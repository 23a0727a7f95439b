using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class Warehouse
{
    public WarehouseLevels[] storageLevels;
    public partial class WarehouseLevels
    {
        public GFFResourcesCollection[] resources;
    }
}
