/*
 * Holds the references PendingRewardsWindow works with: chest and rewards window prefabs with
 * their live instances, a chest loader helper, a rewards registry, the window anchor, the click
 * area and the touch-to-open message object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class PendingRewardsWindow
{
    public RebornButton areaToClickAndOpenChest;
    public ChestController chestControllerInstance;
    public RewardsWindowLoadAndRenderChestHelper chestLoaderHelper;
    public ChestController chestprefab;
    public ChestRewardsWindow chestRewardsWindowInstance;
    public ChestRewardsWindow chestRewardsWindowPrefab;
    private List<Transform> m_objectsForFrontCanvas = new List<Transform>();
    public RewardsRegistry rewardsRegistry;
    public Transform rewardsWindowAnchor;
    public GameObject touchToOpenMsg;
}
