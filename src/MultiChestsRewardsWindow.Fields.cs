/*
 * Declares MultiChestsRewardsWindow references and state: RebornButton actions, a hard-coin buy
 * button with its parent and a stored parent position, ChestRewardInfo panels per reward kind, HUD
 * and main cameras, and key and rarity-card lists next to their reference objects. It also holds
 * buy and video flags and a MultiChestsController link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

partial class MultiChestsRewardsWindow
{
    public MultiChestsAvailableKeysForButtons[] availableKeysButtons;
    public RebornButton backToMapButton;
    public RebornButton becomeVIPAdvertButton;
    public int buyKeysCount;
    public RebornButton buyMoreButton;
    public GFFBuyHardButton buyMoreKeys;
    public Transform buyMoreKeysParent;
    public Vector3 buyMoreKeysParentOriginalPosition;
    public RebornButton checkpointExitButton;
    public ChestRewardInfo consumableRewardInfo;
    public ChestRewardInfo equipableRewardInfo;
    public RebornButton giveUpButton;
    public Text hardCoinsText;
    public Camera hudCamera;
    public List<ChestKey> keys = new List<ChestKey>();
    /// <summary>
    /// A DOTween handle that stays null until a tween is assigned to it.
    /// </summary>
    public Tween keysPanelAnimation;
    public RectTransform lowerTr;
    public Camera mainCamera;
    public MultiChestsController multiChestController;
    public RebornButton nextButton;
    public Text nextButtonText;
    public ChestRewardInfo orbRewardInfo;
    /// <summary>
    /// Starts empty and maps each Rarity key to its own list of RewardCollection entries.
    /// </summary>
    public Dictionary<Rarity, List<RewardCollection>> orderedRarityCards = new Dictionary<Rarity, List<RewardCollection>>();
    public List<RarityCard> rarityCards = new List<RarityCard>();
    public ChestKey referenceKey;
    public RarityCard referenceRarityCard;
    public ChestRewardInfo resourceRewardInfo;
    public ChestRewardInfo statueRewardInfo;
    public BravoShopItem subscriptionItem;
    public ChestRewardInfo tintRewardInfo;
    public RectTransform upperTr;
    public GameObject userIsVIPPlate;
    public ChestKey VIPReferenceKey;
    public bool watchingVideo;
    public RebornButton watchVideo;
}
