/*
 * Declares CityLevelUpWindow's state: a level and its text, a medal with anchor and original
 * position, title and touch-to-claim canvas groups, rays and glow, a DOTween Sequence, sounds, and
 * chest references including a rewards window prefab and instance.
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

public partial class CityLevelUpWindow
{
    public RebornButton areaToClickAndOpenChest;
    public ChestController chestRewardInstance;
    public ChestRewardsWindow chestRewardsWindowInstance;
    public ChestRewardsWindow chestRewardsWindowPrefab;
    public AudioClip cityLevelUpJingle;
    public bool closeIfBackgroundIsClicked;
    public GameObject glowParticle;
    public int level;
    public UnityEngine.UI.Text levelText;
    public LoadChestHelper loadChesthelper;
    /// <summary>
    /// Created empty with the window, so items can be added without a null check.
    /// </summary>
    public List<Transform> m_objectsForFrontCanvas = new List<Transform>();
    public GameObject medal;
    public Transform medalAnchor;
    public UnityEngine.CanvasGroup medalAndTitle;
    /// <summary>
    /// A Vector3 field starts at zero until a position is stored.
    /// </summary>
    public Vector3 medalOriginalPos;
    public Sequence mySequence;
    public AudioClip punchClip;
    public RectTransform rewardsWindowAnchor;
    public UnityEngine.CanvasGroup title;
    public Vector3 titleOriginalPos;
    public UnityEngine.CanvasGroup touchToClaim;
    public Image yellowRays;
}
