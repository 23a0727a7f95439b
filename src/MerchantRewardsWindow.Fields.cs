/*
 * Gives MerchantRewardsWindow its chest loader, its reward window prefab and instance, DOTween
 * tweens, a coroutine handle, the open-chest click area, labels and the state flags that drive
 * chest opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MerchantRewardsWindow
{
    public DG.Tweening.Tween touchToopenMsgFadeTween;
    public RewardsWindowLoadAndRenderChestHelper chestLoaderHelper;
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public List<Transform> m_objectsForFrontCanvas = new List<Transform>();
    public RebornButton areaToClickAndOpenChest;
    public ChestController chestControllerInstance;
    public bool chestRewardWindowIsOpen;
    public ChestRewardsWindow chestRewardsWindowInstance;
    public ChestRewardsWindow chestRewardsWindowPrefab;
    /// <summary>
    /// A Coroutine handle that stays null until a coroutine is stored here.
    /// </summary>
    public Coroutine enableTouchToOpenMsgCoroutine;
    /// <summary>
    /// A DateTime field, so it holds DateTime.MinValue until it is set.
    /// </summary>
    public System.DateTime openRewardAnimationInterruptedDate;
    public DG.Tweening.Core.TweenerCore<Vector3> quantityCardTween;
    public Text rewardsLeftLabel;
    public RewardsRegistry rewardsRegistry;
    public Transform rewardsWindowAnchor;
    public bool skipNextReward;
    public GameObject touchToOpenMsg;
    /// <summary>
    /// Like chestRewardWindowIsOpen and skipNextReward, this bool reads false until it is set.
    /// </summary>
    public bool waitingShake;
}
