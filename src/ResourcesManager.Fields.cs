using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class ResourcesManager<T>
{
    public List<int> capacities;
    public ElmeNex.Core.Utils.CryptedData<T> quantities;
    public bool registerPaymentFlag;
    public List<ScrambledInt> scrambledData;
    public GFFResourcesStepEquation skipTimeCost;
    public GFFResourcesStepEquation skipTimeCostForChests;
}
