/*
 * Lists warehouse storage levels, each holding an array of resource collections; both arrays start
 * empty rather than null.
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

public partial class Warehouse
{
    public WarehouseLevels[] storageLevels = new WarehouseLevels[0];
    public partial class WarehouseLevels
    {
        public GFFResourcesCollection[] resources = new GFFResourcesCollection[0];
    }
}
