/*
 * Runs the reward screen for opening several chests with keys after a combat match. Open slides
 * the panels in and fills them with rarity cards and key visuals, and only then lets the
 * controller open chests. Each chest-opened event then shows a reward card over the chest and
 * removes one rarity card and one key. When the keys run out, extra keys can be bought with hard
 * coins, granted once by a rewarded video, or granted by a VIP purchase. Close stops listening to
 * the controller, claims the rewards, and the exit buttons decide how combat is left.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class MultiChestsRewardsWindow : GFFWindow
{
    /// <summary>
    /// Set to false only in Awake and set to true after the first successful rewarded video, so the
    /// video bonus is granted at most once for this window object, even if it is opened again.
    /// </summary>
    public bool VideoAlreadyWatched { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        // If no object carries the tag, hudCamera keeps whatever value it already had.
        // CreateRewardInfoCard depends on it to place cards.
        GameObject hudCameraObject = GameObject.FindGameObjectWithTag("HudCamera");
        if (hudCameraObject != null)
            hudCamera = hudCameraObject.GetComponent<Canvas>().worldCamera;

        mainCamera = Camera.main;
        VideoAlreadyWatched = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Every subscription here is undone in OnDisable. Without that pairing, handlers would
        // stack up each time the window is enabled again.
        nextButton.OnClickEvent += OnClaimTouch;
        watchVideo.OnClickEvent += WatchVideoHandler;
        buyMoreButton.OnClickEvent += BuyMoreClickHandler;
        GFFAdsManager.OnRewardedVideo += HandleOnRewardedVideo;
        checkpointExitButton.OnClickEvent += CheckpointExitButton_OnClickEvent;
        giveUpButton.OnClickEvent += GiveUpButton_OnClickEvent;
        backToMapButton.OnClickEvent += BackToMapButton_OnClickEvent;
        becomeVIPAdvertButton.OnClickEvent += OnBecomVIPButtonClicked;
        GFFResourcesManager.Instance.OnResourcesModified += HandleOnResourcesModified;        
        ShopManager.Instance.OnGHPurchaseSuccesfull += OnVIPPurchaseSuccesfull;
    }

    
    protected override void OnDisable()
    {
        base.OnDisable();

        nextButton.OnClickEvent -= OnClaimTouch;
        watchVideo.OnClickEvent -= WatchVideoHandler;
        buyMoreButton.OnClickEvent -= BuyMoreClickHandler;
        GFFAdsManager.OnRewardedVideo -= HandleOnRewardedVideo;
        checkpointExitButton.OnClickEvent -= CheckpointExitButton_OnClickEvent;
        giveUpButton.OnClickEvent -= GiveUpButton_OnClickEvent;
        backToMapButton.OnClickEvent -= BackToMapButton_OnClickEvent;
        becomeVIPAdvertButton.OnClickEvent -= OnBecomVIPButtonClicked;

        // The two singleton Instances are checked for null here but not in OnEnable, so
        // unsubscribing still works if those managers are gone before this window is disabled.
        if (GFFResourcesManager.Instance != null)
            GFFResourcesManager.Instance.OnResourcesModified -= HandleOnResourcesModified;
        if (ShopManager.Instance != null)
            ShopManager.Instance.OnGHPurchaseSuccesfull -= OnVIPPurchaseSuccesfull;
    }

    public void Open(MatchResult _result, MultiChestsController _multiChestController)
    {
        base.Open();

        // The card row and key templates start hidden. CreateRarityCards and CreateKeys switch
        // them on while they clone them.
        referenceRarityCard.transform.parent.gameObject.SetActive(false);
        referenceKey.gameObject.SetActive(false);

        multiChestController = _multiChestController;
        ToggleMoreKeysGroup(false, false);

        Vector3 topPanelOriginalPosition = upperTr.localPosition;
        Vector3 bottomPanelOriginalPosition = lowerTr.localPosition;

        // Each panel is pushed off screen by its own height, the top one up and the bottom one
        // down. The tweens below bring them back to the saved positions over 0.5 s.
        upperTr.localPosition = upperTr.localPosition + new Vector3(0, upperTr.rect.height, 0);
        lowerTr.localPosition = lowerTr.localPosition - new Vector3(0, lowerTr.rect.height, 0);

        lowerTr.gameObject.SetActive(false);

        float moveTime = 0.5f;

        upperTr.DOLocalMove(topPanelOriginalPosition, moveTime)
           .SetEase(Ease.OutCubic);
        // Cards and keys are built in OnStart, so the key count is read when the bottom panel
        // begins to move rather than when Open is called.
        lowerTr.DOLocalMove(bottomPanelOriginalPosition, moveTime)
           .SetEase(Ease.OutCubic)
           .OnStart(() =>
           {
               lowerTr.gameObject.SetActive(true);

               CreateRarityCards();

               int availableKeys = multiChestController.AvailableKeys;
               for (int i = 0; i < availableKeysButtons.Length; i++)
               {
                   availableKeysButtons[i].Setup(multiChestController.UsedKeys);
               }

               // When the controller reports an added VIP key, the last key that CreateKeys builds
               // uses the VIP template.
               bool _withAnimation = multiChestController.VIPKeyAdded;
               CreateKeys(availableKeys, _withAnimation, () =>
               {
                   // Chests can be opened only after the last key's Appear callback has fired. If
                   // there are zero keys, CreateKeys makes none and this callback never runs.
                   _multiChestController.ToggleCanOpenChests(true);
               });
           });

        // Open subscribes on every call, and Close removes the subscription, so calls must
        // alternate Open and Close to avoid handling each chest twice.
        multiChestController.OnChestOpened += HandleOnChestOpened;
        buyMoreKeys.Initialize("GET_MORE_KEYS",
            "MultiChests Buy More Keys",
            BuyMoreKeysHandler,
            multiChestController.buyKeysHardCoinCost[0]);

        hardCoinsText.text = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN, true).ToString();
        // Captured here because the animated show in ToggleMoreKeysGroup resets the panel to this
        // position before sliding it in.
        buyMoreKeysParentOriginalPosition = buyMoreKeysParent.localPosition;

        ToggleExitButtons(false);
        ToggleVIPStatus(true);
    }

    private void HandleOnChestOpened(ChestController _chest, RewardCollection _reward, int _keys)
    {
        // Matching uses the exact runtime type, so a subclass of one of these reward types matches
        // no branch. In that case no info card appears, but the rarity card and the key below are
        // still consumed.
        if (_reward.rewardType.GetType() == typeof(StatueSO))
        {
            CreateRewardInfoCard<StatueSO>(_reward, statueRewardInfo, _chest.transform.position);
        }
        else if (_reward.rewardType.GetType() == typeof(ConsumableReward))
        {
            CreateRewardInfoCard<ConsumableReward>(_reward, consumableRewardInfo, _chest.transform.position);
        }
        else if (_reward.rewardType.GetType() == typeof(TintReward))
        {
            CreateRewardInfoCard<TintReward>(_reward, tintRewardInfo, _chest.transform.position);
        }
        else if (_reward.rewardType.GetType() == typeof(ResourceReward))
        {
            CreateRewardInfoCard<ResourceReward>(_reward, resourceRewardInfo, _chest.transform.position);
        }
        else if (_reward.rewardType.GetType() == typeof(EquipableReward))
        {
            CreateRewardInfoCard<EquipableReward>(_reward, equipableRewardInfo, _chest.transform.position);
        }
        else if (_reward.rewardType.GetType() == typeof(OrbReward))
        {
            CreateRewardInfoCard<OrbReward>(_reward, orbRewardInfo, _chest.transform.position);
        }

        ConsumeRarityCard(_reward);
        ConsumeKey();

        // The buy-more panel appears only if the controller still has unopened chests. The exit
        // buttons and key buttons are refreshed whenever keys reach zero.
        if (_keys == 0)
        {
            bool _showBuyMoreKeys = multiChestController.ThereAreMoreChests();
            if (_showBuyMoreKeys)
                ToggleMoreKeysGroup(true);

            for (int i = 0; i < availableKeysButtons.Length; i++)
            {
                availableKeysButtons[i].Setup(multiChestController.UsedKeys);
            }

            ToggleExitButtons(true);
            ToggleVIPStatus(false);
        }

        // The opened chest shrinks to 90% of its current scale and fades to grey over 0.15 s, and
        // its plane object is hidden.
        _chest.transform.DOScale(_chest.transform.localScale * 0.9f, 0.15f);
        _chest.chestRenderer.GetComponent<Renderer>().material.DOColor(Color.grey, 0.15f);
        _chest.plane.gameObject.SetActive(false);
    }

    private void WatchVideoHandler(GameObject _source)
    {
        // watchingVideo blocks a second ShowVideo while one is pending. HandleOnRewardedVideo
        // clears it whatever the result.
        if (watchingVideo)
            return;

        if (!GFFAdsManager.Instance.IsVideoAvailable())
            return;

        GFFAdsManager.Instance.ShowVideo();

        watchingVideo = true;
        EventTracker.Instance.UIInteraction("Button", "Video_Watch", "True");
    }

    private void BuyMoreKeysHandler(bool _paid)
    {
        // A false result does nothing, so the offer keeps its current price.
        if (_paid)
        {
            // The counter is raised before the offer is re-armed, so each purchase moves the price
            // one step along buyKeysHardCoinCost. For example, the first purchase costs
            // buyKeysHardCoinCost[0], set in Open, and the next one is offered at
            // buyKeysHardCoinCost[1].
            buyKeysCount++;
            ExtraKeysAdquired(false, true);
            bool enoughTimeToWatchVideoAdvert = !VideoAlreadyWatched && GFFAdsManager.Instance.IsVideoAvailable();
            EventTracker.Instance.KeysPurchased(CombatManager.Instance, _watchVideo: false, _hardCoin: true, rarityCards.Count, enoughTimeToWatchVideoAdvert);
            // Both tracking calls run before Initialize re-arms the offer, so TotalHardCost is
            // read from the offer that was just accepted.
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, buyMoreKeys.TotalHardCost, EventTracker.ResourcesEventsTypes.Combat, "Multichest");

            buyMoreKeys.Initialize("GET_MORE_KEYS",
                "MultiChests Buy More Keys",
                BuyMoreKeysHandler,
                multiChestController.buyKeysHardCoinCost[buyKeysCount]);
        }
    }

    private void HandleOnRewardedVideo(bool _success)
    {
        watchingVideo = false;

        // The flag check comes after watchingVideo is reset, so the video button can be used again
        // even when no more keys will be granted.
        if (VideoAlreadyWatched) return;

        if (_success && !VideoAlreadyWatched)
        {
            ExtraKeysAdquired(true, false);
            bool enoughTimeToWatchVideoAdvert = !VideoAlreadyWatched && GFFAdsManager.Instance.IsVideoAvailable();
            EventTracker.Instance.KeysPurchased(CombatManager.Instance, _watchVideo: true, _hardCoin: false, rarityCards.Count, enoughTimeToWatchVideoAdvert);

            // The flag is set after the tracking call, so enoughTimeToWatchVideoAdvert in that
            // event is computed as if the video had not been watched yet.
            VideoAlreadyWatched = true;
        }
    }

    private void HandleOnResourcesModified(ResourceTypes _resource, int _oldQuantity, int _newQuantity, Transform _source)
    {
        // Other resource types are ignored. Only the hard coin label is kept in sync.
        if (_resource == ResourceTypes.HARD_COIN)
        {
            hardCoinsText.text = _newQuantity.ToString();
        }
    }

    private void BuyMoreClickHandler(GameObject _source)
    {
        ShopManager.Instance.OpenShopWindows(ShopOpenModes.GEMS, "MultiChests Window");
    }

    private void OnClaimTouch(GameObject _source)
    {
        // Close runs first, and it claims the rewards, so every exit path below leaves with the
        // rewards already claimed.
        Close(false);

        if (CombatManager.Instance.IsChainedMatch)
        {
            MatchSnapshot snapshot = CombatManager.Instance.MatchSnapshot;
            int newStageIndex = snapshot.stageIndex;
            LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(snapshot.liveEventId);
            // The stage lookup depends on the HQ level stored when the player joined the live
            // event, not on the current level.
            bool moreStages = CombatManager.Instance.ChainedMatch.ThereIsAnotherStage(newStageIndex, liveEventData.playerHqLevelWhenJoined);

            if (moreStages)
            {
                // If more stages remain but the snapshot is not part of a live event, no Exit call
                // is made here and only the window closes.
                if (snapshot.IsPartOfLiveEvent())
                {
                    CombatManager.Instance.Exit(CombatManager.EXIT_REASON.CHAINED_MATCH_NEXT_COMBAT);
                }
            }
            else
            {
                CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED);
            }
        }
        else
        {
            CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED);
        }

    }

    private void CheckpointExitButton_OnClickEvent(GameObject _source)
    {
        Close(false);
        CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED);
    }

    private void GiveUpButton_OnClickEvent(GameObject _source)
    {
        Close(false);
        CombatManager.Instance.Exit(CombatManager.EXIT_REASON.CHAINED_MATCH_GIVE_UP);
    }

    private void BackToMapButton_OnClickEvent(GameObject _source)
    {
        Close(false);
        CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED_BACK_TO_MAP);
    }

    private void OnBecomVIPButtonClicked(GameObject _source)
    {
        ShopManager.Instance.OpenShopWindows(ShopOpenModes.VIP, "Combat Extra Key");
    }

    private void OnVIPPurchaseSuccesfull(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId, InAppValidator.ValidationResponses validationResponse)
    {
        // Purchase results for any other shop item are ignored. Only a valid subscription purchase
        // adds a key.
        if (_item != subscriptionItem) 
                return;            
        if(_isValid)
        {            
            
            // The controller may refuse the key. In that case no key visual is built, but the VIP
            // plate and advert are still refreshed.
            bool added = multiChestController.AddKeys(1);
            if (added)
                CreateKeys(1, true, () =>
                {
                    multiChestController.ToggleCanOpenChests(true);
                });            
            ToggleVIPStatus(true);
        }
    }

    private void CreateRarityCards()
    {
        List<RewardCollectionMonobehavior> rewards = multiChestController.GetRewards();

        referenceRarityCard.transform.parent.gameObject.SetActive(true);

        // Each valid rarity gets its list before the loop indexes the map. A rarity without a list
        // would throw on the lookup, and this method would throw on a second call because Add
        // rejects existing keys.
        orderedRarityCards.Add(Rarity.R5, new List<RewardCollection>());
        orderedRarityCards.Add(Rarity.R4, new List<RewardCollection>());
        orderedRarityCards.Add(Rarity.R3, new List<RewardCollection>());
        orderedRarityCards.Add(Rarity.R2, new List<RewardCollection>());
        orderedRarityCards.Add(Rarity.R1, new List<RewardCollection>());

        foreach (RewardCollectionMonobehavior reward in rewards)
        {
            if (reward.reward.rarity == Rarity.NONE) continue;
            // Rewards with NONE or any rarity that compares below R1 get no card.
            if (reward.reward.rarity < Rarity.R1) continue;

            orderedRarityCards[reward.reward.rarity].Add(reward.reward);
        }

        foreach (KeyValuePair<Rarity, List<RewardCollection>> kvP in orderedRarityCards)
        {
            foreach (RewardCollection item in kvP.Value)
            {
                // Each clone is taken from the still-active template, so it starts active. The
                // template itself is hidden afterwards, or the whole row is hidden when no cards
                // were made.
                RarityCard rarityCard = Instantiate(referenceRarityCard);
                rarityCard.Initialize(item);
                rarityCard.transform.SetParent(referenceRarityCard.transform.parent, false);
                rarityCards.Add(rarityCard);
            }
        }

        if (rarityCards.Count == 0)
        {
            referenceRarityCard.transform.parent.gameObject.SetActive(false);
        }
        else
            referenceRarityCard.gameObject.SetActive(false);
    }

    private void ConsumeKey()
    {
        // The key removed is the one at the index equal to the controller's current AvailableKeys.
        // For example, with 3 key visuals and AvailableKeys already down to 2, keys[2], the last
        // one, is consumed. An index past the end leaves the list untouched.
        int index = multiChestController.AvailableKeys;
        if (index >= keys.Count) return;

        ChestKey _key = keys[index];
        _key.ConsumeKey();
        keys.RemoveAt(index);
    }

    private void ConsumeRarityCard(RewardCollection _reward)
    {
        int index = 0;
        RarityCard rarityCard;

        // Only the first card with a matching rarity is consumed. A reward whose rarity has no
        // card leaves the list unchanged.
        while (index < rarityCards.Count)
        {
            rarityCard = rarityCards[index];
            if (rarityCard.Rarity == _reward.rarity)
            {
                rarityCard.Consume(() => { });
                rarityCards.RemoveAt(index);
                break;
            }
            else
            {
                index++;
            }
        }
    }

    private void CreateKeys(int _quantity, bool addVipKey, Action _creationCompleted)
    {
        // The template is switched on so its clones start active, and it is switched off again
        // once the loop ends.
        referenceKey.gameObject.SetActive(true);
        int numberOfKeysCreated = 0;

        while (numberOfKeysCreated < _quantity)
        {
            bool useVipKey = false;
            // Only the final key can use the VIP template. For example, with a quantity of 3 and
            // addVipKey true, indices 0 and 1 are regular keys and index 2 is the VIP key.
            if (numberOfKeysCreated == _quantity - 1)
            {
                if (addVipKey)
                    useVipKey = true;
            }

            ChestKey newKey = null;
            if (useVipKey)
            {
                newKey = Instantiate(VIPReferenceKey);
            }
            else
            {
                newKey = Instantiate(referenceKey);
            }

            newKey.transform.SetParent(referenceKey.transform.parent, false);

            // A fresh local is made for each iteration. The callback would otherwise capture
            // numberOfKeysCreated, which has already moved on when Appear finishes, and the
            // last-key test would fail.
            int auxIndex = numberOfKeysCreated;
            newKey.Appear(auxIndex, () =>
            {
                // Only the last key's Appear callback fires the completion action, so chest
                // opening waits for the last key's Appear callback.
                if (_creationCompleted != null && auxIndex == _quantity - 1)
                {
                    _creationCompleted();
                }
            });

            keys.Add(newKey);
            numberOfKeysCreated++;
        }

        referenceKey.gameObject.SetActive(false);
        VIPReferenceKey.gameObject.SetActive(false);
    }

    private void CreateRewardInfoCard<T>(RewardCollection _reward, ChestRewardInfo _infoPrefab, Vector3 _position) where T : RewardSO
    {
        try
        {
            ChestRewardInfo infoCard = Instantiate(_infoPrefab);
            infoCard.gameObject.name = _reward.rewardType.name;
            infoCard.transform.SetParent(transform.parent, false);
            // The card becomes the first sibling under the window's parent, so UI siblings later
            // in the order draw over it.
            infoCard.transform.SetAsFirstSibling();
            infoCard.Initialize(_reward);
            // The chest's world position goes through the main camera's viewport into the HUD
            // camera's world space, so the card appears over the chest on the HUD. The window's z
            // is kept so the card stays in the window's plane.
            Vector3 viewportPoint = mainCamera.WorldToViewportPoint(_position);
            viewportPoint.z = mainCamera.nearClipPlane;
            Vector3 worldPoint = hudCamera.ViewportToWorldPoint(viewportPoint);
            worldPoint.z = transform.position.z;
            infoCard.transform.position = worldPoint;
            infoCard.GetComponent<MultiChestsRewardInfo>().FlipAnimation();
        }
        catch (Exception e)
        {
            // Errors are caught and only logged when the reward exists but has no rewardType. Any
            // other failure is swallowed, and HandleOnChestOpened goes on consuming cards and
            // keys.
            if(_reward!=null)
            {
                if(_reward.rewardType==null)
                {
                    Dbg.LogError("instancing the card, something went wrong, more precise: " + e);
                    Dbg.LogError("Rarity: " + _reward.rarity);
                    Dbg.LogError("Amount: " + _reward.quantity);
                }
            }
        }
    }

    private void ToggleMoreKeysGroup(bool _toggle, bool _withAnimation = true)
    {
        // The instant path only toggles visibility and does not touch position. Open uses it
        // before buyMoreKeysParentOriginalPosition has been captured.
        if (!_withAnimation)
        {
            buyMoreKeysParent.gameObject.SetActive(_toggle);
            return;
        }

        if (_toggle)
        {
            // A show request made while the previous slide-in is still running is ignored.
            if (keysPanelAnimation != null && keysPanelAnimation.IsPlaying())
            {
                return;
            }

            buyMoreKeysParent.gameObject.SetActive(true);
            buyMoreKeysParent.localPosition = buyMoreKeysParentOriginalPosition;

            // Because of From, the panel starts 900 units to the right and slides back to its
            // original position over 0.3 s.
            keysPanelAnimation = DOTween.To(() => buyMoreKeysParent.localPosition,
            x => buyMoreKeysParent.localPosition = x,
            buyMoreKeysParent.transform.localPosition + Vector3.right * 900,
            0.3f)
            .From();

            if (!GFFAdsManager.Instance.IsVideoAdsEnable())
            {
                watchVideo.gameObject.SetActive(false);
            }
            else
            {
                watchVideo.gameObject.SetActive(true);

                // The video button is visible whenever video ads are enabled. It is clickable only
                // if a video is available and the one-time bonus has not been claimed.
                if (!GFFAdsManager.Instance.IsVideoAvailable() || VideoAlreadyWatched)
                {
                    watchVideo.interactable = false;
                }
                else
                {
                    watchVideo.interactable = true;
                }
            }
        }
        else
        {
            keysPanelAnimation = null; //make sure the tween variable is not referencing stoped animations
            // Hiding slides the panel 900 units right without deactivating it. The next show
            // resets its position before animating.
            DOTween.To(() => buyMoreKeysParent.localPosition,
                x => buyMoreKeysParent.localPosition = x,
                buyMoreKeysParent.transform.localPosition + Vector3.right * 900,
                0.3f);
        }
    }

    private void ExtraKeysAdquired(bool _video, bool _purchased)
    {
        ToggleExitButtons(false);
        // Once the controller adds the pack, CreateKeys builds as many new visuals as
        // AvailableKeys reports, none of them VIP and with no completion action.
        multiChestController.AddKeysPack(_video, _purchased);
        CreateKeys(multiChestController.AvailableKeys, false, null);
        ToggleMoreKeysGroup(false);
        ToggleVIPStatus(true);
    }

    public override void Close(bool _withAnimation)
    {
        base.Close(_withAnimation);

        multiChestController.OnChestOpened -= HandleOnChestOpened;

        // This tracking event is sent only when UsedKeys is 3 or fewer, with both the video and
        // hard coin flags set to false.
        if (multiChestController.UsedKeys <= 3)
        {
            bool addVideoButton = !VideoAlreadyWatched && GFFAdsManager.Instance.IsVideoAvailable();
            EventTracker.Instance.KeysPurchased(CombatManager.Instance, _watchVideo: false, _hardCoin: false, rarityCards.Count, addVideoButton);
        }

        // Rewards are claimed here, so every path that closes the window claims them.
        multiChestController.TryToClaimRewards(true);
    }

    private void ToggleExitButtons(bool _toggle)
    {
        if (_toggle == true)
        {
            // && binds tighter than ||, so the branch below runs for multiplayer matches that are
            // not this ClanWarMultiplayerEvent case, or whenever a tutorial is active.
            bool isFriendChallengeMatch = CombatManager.Instance.MatchSnapshot.type == MatchTypes.MULTIPLAYER
                 && CombatManager.Instance.BaseMatch.GetType() == typeof(ClanWarMultiplayerEvent);
            bool isMultiplayer = CombatManager.Instance.MatchSnapshot.type == MatchTypes.MULTIPLAYER;

            //if we are in the middle of a chained match, we need to check if this stage isnt the last stage
            if (CombatManager.Instance.IsChainedMatch)
            {
                int newStageIndex = CombatManager.Instance.MatchSnapshot.stageIndex;
                LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(CombatManager.Instance.MatchSnapshot.liveEventId);
                SerializableChainedMatch.Stage currentStage = CombatManager.Instance.ChainedMatch.GetStage(newStageIndex, liveEventData.playerHqLevelWhenJoined);

                // On a checkpoint stage, the checkpoint exit appears only if another stage
                // follows. The next button always reads _NEXT, and giveUpButton is left in its
                // current state.
                if (currentStage.isCheckpoint)
                {
                    bool moreStages = CombatManager.Instance.ChainedMatch.ThereIsAnotherStage(newStageIndex, liveEventData.playerHqLevelWhenJoined);

                    if (moreStages)
                    {
                        checkpointExitButton.gameObject.SetActive(true);
                    }

                    nextButton.gameObject.SetActive(true);
                    nextButtonText.text = RebornLocalization.Get("_NEXT");
                    nextButtonText.ArabicFix();
                }
                else
                {
                    int numberOfStages = CombatManager.Instance.ChainedMatch.GetStagesCount(true, liveEventData.playerHqLevelWhenJoined);
                    // Stage indices start at zero. For example, with 5 stages, index 4 is the last
                    // one, so the button sends the player to the city and give-up is hidden.
                    int lastStageIndex = numberOfStages - 1;

                    if (lastStageIndex == newStageIndex)
                    {
                        nextButton.gameObject.SetActive(true);
                        nextButtonText.text = RebornLocalization.Get("BUTTON_TO_CITY");
                        nextButtonText.ArabicFix();
                        giveUpButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        nextButton.gameObject.SetActive(true);
                        nextButtonText.text = RebornLocalization.Get("_NEXT");
                        nextButtonText.ArabicFix();
                        giveUpButton.gameObject.SetActive(true);
                    }
                }
            }
            else if (isMultiplayer && !isFriendChallengeMatch || GameFSM.Instance.IsTutorialActive())
            {
                nextButton.gameObject.SetActive(true);
                nextButtonText.text = RebornLocalization.Get("BUTTON_TO_CITY");
                nextButtonText.ArabicFix();
                backToMapButton.gameObject.SetActive(false);
            }
            else
            {
                nextButton.gameObject.SetActive(true);
                nextButtonText.text = RebornLocalization.Get("BUTTON_TO_CITY");
                nextButtonText.ArabicFix();
                backToMapButton.gameObject.SetActive(true);
            }
        }
        else
        {
            // Hiding resets all four exit buttons. Later shows turn on only the ones their case
            // needs.
            nextButton.gameObject.SetActive(false);
            giveUpButton.gameObject.SetActive(false);
            checkpointExitButton.gameObject.SetActive(false);
            backToMapButton.gameObject.SetActive(false);
        }
    }    

    private void ToggleVIPStatus(bool _toggle)
    {
        if (_toggle)
        {            
            // Showing picks exactly one element: the VIP plate for VIP players, or the become-VIP
            // advert for everyone else.
            if (GameFSM.gameData.GetImVIP())
            {
                userIsVIPPlate.gameObject.SetActive(true);
                becomeVIPAdvertButton.gameObject.SetActive(false);
            }
            else
            {
                userIsVIPPlate.gameObject.SetActive(false);
                becomeVIPAdvertButton.gameObject.SetActive(true);
            }
        }
        else
        {
            // When keys run out, both VIP elements are hidden. Buying keys or a VIP purchase shows
            // them again.
            userIsVIPPlate.gameObject.SetActive(false);
            becomeVIPAdvertButton.gameObject.SetActive(false);
        }
    }
}
