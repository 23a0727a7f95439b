using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class PendingRewardsWindow
{
    public RebornButton areaToClickAndOpenChest;
    public GameObject chestControllerInstance;
    public RewardsWindowLoadAndRenderChestHelper chestLoaderHelper;
    public ChestController chestprefab;
    public ChestRewardsWindow chestRewardsWindowInstance;
    public ChestRewardsWindow chestRewardsWindowPrefab;
    public bool closeIfBackgroundIsClicked;
    private List<GameObject> m_objectsForFrontCanvas = new List<GameObject>();
    public RewardsRegistry rewardsRegistry;
    public Transform rewardsWindowAnchor;
    public GameObject touchToOpenMsg;
}
