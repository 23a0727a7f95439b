/*
 * Shows the detail popup for one clan war capture point. Open checks the online connection, shows
 * a loading view and asks the clan wars manager for detail info. The callback,
 * UpdateCapturePointInfo, reveals the content and builds the info view. SetGeneralInfo reads the
 * cached capture point to set the title, the score, the combat and orders buttons and the cooldown
 * timer. Those setters store flags and error keys that the click handlers read later, so they must
 * run before any click. Two timers started with InvokeRepeating tick each second until their
 * server-time deadline passes, then recompute their button's state.
 */
using Reborn.TaskManaging;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointWindows : GFFWindow
{
    #region Logic

    protected override void OnEnable()
    {
        base.OnEnable();
        // These subscriptions are removed in OnDisable. The action button is wired separately, by
        // SetInfoState and SetLeaderBoardState.
        playButton.OnClickEvent += OnClickCombatButton;
        giveOrdersButton.OnClickEvent += OnClickGiveOrdersButton;
        // A received order reopens the window on the same point, which fetches the details again
        // and rebuilds every button state.
        ClanWarsManager.Instance.OnOrderReceive += OnClanOrderReceive;
    }

    private void OnClanOrderReceive(int _index)
    {
        if (IsOpened)
        { 
            // Reopening also sends the interaction event again and shows the loading view until
            // the new details arrive.
            Open(cachedCapturePoint); 
        }        
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        playButton.OnClickEvent -= OnClickCombatButton;
        // Both action handlers are removed because either one may be attached, depending on which
        // view is showing.
        actionButton.OnClickEvent -= OnGoLeaderBoardsClicked;
        actionButton.OnClickEvent -= OnGoBackClicked;
        giveOrdersButton.OnClickEvent -= OnClickGiveOrdersButton;

        // The manager's event is unsubscribed only while its instance still exists.
        if(ClanWarsManager.Instance != null)
        { ClanWarsManager.Instance.OnOrderReceive -= OnClanOrderReceive; }
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
    }

    public void Open(ClanWarsCapturePoint _capturePoint)
    {
        // When offline, only the localized error appears: the window stays closed and
        // cachedCapturePoint keeps its old value.
        if (!GFFOnlineManager.Instance.IsReady())
        {
            string error = RebornLocalization.Get("MP_BUTTON_CONNECTION_ERROR");
            ErrorMessageManager.Instance.ShowError(error, true);
        }
        else
        {
            base.Open();
            EventTracker.Instance.ClanWarInteraction(_capturePoint, true);
            // The point is cached before the request so that the callback and every state setter
            // read this point.
            cachedCapturePoint = _capturePoint;
            loading.SetActive(true);
            content.SetActive(false);

            // The request finishes through UpdateCapturePointInfo. Until then the content stays
            // hidden behind the loading object.
            ClanWarsManager.Instance.GetCapturePointDetailInfo(cachedCapturePoint.index, UpdateCapturePointInfo);
        }
    }

    public void SetOrderToAttack()
    {        
        giveOrdersButton.interactable = false;
    }    

    public void UpdateCapturePointInfo(bool _succes)
    {
        // On failure the loading view stays active and the content stays hidden.
        if (!_succes)
        { return; }

        // Unity's overloaded equality makes this true once the component has been destroyed, for
        // example while the request was still pending.
        if (this == null)
        { return; }

        if (cachedCapturePoint != null)
        { cachedCapturePoint.UpdateScore(cachedCapturePoint.Score); }

        if (content != null)
        { content.SetActive(true); }

        if (loading != null)
        { loading.SetActive(false); }

        SetInfoState();
    }

    private void SetInfoState()
    {
        // Removing both handlers before adding one leaves exactly one attached, even when this
        // runs again after a refresh. Removing a delegate that is not attached does nothing.
        actionButton.OnClickEvent -= OnGoLeaderBoardsClicked;
        actionButton.OnClickEvent -= OnGoBackClicked;
        actionButton.OnClickEvent += OnGoLeaderBoardsClicked;
        actionButtonText.text = RebornLocalization.Get("CAPTURE_POINT_INFO_WINDOW_GO_TO_LEADERBOARDS");
        RebornLocalizationExt.ArabicFix(actionButtonText);

        battleHistoricComponent.gameObject.SetActive(false);
        capturePointInfo.gameObject.SetActive(true);

        SetGeneralInfo();
        capturePointInfo.Setup(cachedCapturePoint);
    }

    private void SetLeaderBoardState()
    {
        // Only OnGoBackClicked is added, because OnGoLeaderBoardsClicked already removed its own
        // handler before calling this.
        actionButton.OnClickEvent += OnGoBackClicked;
        actionButtonText.text = RebornLocalization.Get("GO_BACK");
        RebornLocalizationExt.ArabicFix(actionButtonText);

        battleHistoricComponent.gameObject.SetActive(true);
        capturePointInfo.gameObject.SetActive(false);
        battleHistoricComponent.Initialize(cachedCapturePoint.AttackersRanking);
        SetGeneralInfo();
    }

    private void SetGeneralInfo()
    {
        if (cachedCapturePoint == null)
        {return; }
       
        // combatIndex is zero-based, so index 0 is shown as arena 1.
        titleText.text = RebornLocalization.Get("CLAN_WARS_ARENA") + " " + (cachedCapturePoint.MyTeamOptions.combatIndex + 1).ToString();
        RebornLocalizationExt.ArabicFix(titleText);

        int latestValue = cachedCapturePoint.GetLatestScoreAndConsume(600f,false, true);
        // The score component receives both the stored Score and the latest value just taken from
        // the point.
        scoreComponent.Configure(cachedCapturePoint.MyTeamOptions, cachedCapturePoint.EnemyTeamOptions, cachedCapturePoint.Score, latestValue);
        // Combat state is set before the cooldown timer starts, and the timer recomputes it when
        // the cooldown ends.
        SetCombatButtonState();        
        
        SetGiveOrdersButtonState();
        ConfigureCooldownTimer();
    }

    private void ConfigureCooldownTimer()
    {
        // An attack is possible once the next-attack time is at or before the current server time.
        bool playerCanAttack = cachedCapturePoint.PlayerNextAttack <= TimeManager.Instance.GetServerTime();
        
        if (!playerCanAttack)
        {
            // InvokeRepeating finds the method by name, so renaming SetCombatCooldownTimer stops
            // the countdown with no compile error.
            InvokeRepeating("SetCombatCooldownTimer", 0f, 1f);
        }
        else
        {
            cooldownSection.SetActive(false);
        }
    }
    #endregion

    #region Events

    private void OnClickCombatButton(GameObject _source)
    {
        // The interaction is tracked only for attempts that are allowed to start a match.
        if (canCombat)
        { EventTracker.Instance.ClanWarInteraction(cachedCapturePoint, false); }

        if (!canCombat)
        {
            // combatError holds a localization key, set by SetCombatButtonState or by CanCombat
            // through its ref parameter.
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(combatError), true);
            return;
        }

        ClanWarsManager.Instance.StartClanWarMultiplayerMatch(cachedCapturePoint);
    }

    private void OnGoLeaderBoardsClicked(GameObject _source)
    {
        actionButton.OnClickEvent -= OnGoLeaderBoardsClicked;
        SetLeaderBoardState();
    }

    private void OnGoBackClicked(GameObject _source)
    {
        actionButton.OnClickEvent -= OnGoBackClicked;
        SetInfoState();
    }

    private void OnClickGiveOrdersButton(GameObject _source)
    {
        // cancelOrders is true only when the user's own order targets this point, as set by
        // SetGiveOrdersButtonState.
        if (cancelOrders)
        {            
            cancelOrders = false;
            ClanWarsManager.Instance.RemoveOrder(ClanWarsManager.Instance.GetUserGivenOrder());
            // A target index of -1 goes to the server when cancelling, where giving an order sends
            // this point's combatIndex.
            GFFOnlineManager.Instance.ClanWarsGiveOrder(Clan.Current.teamId, -1, null);
            EventTracker.Instance.ClanWarFightOrdered();
        }
        else
        {
            if (canGiveOrders)
            {
                ClanWarsData clanData = ClanWarsManager.Instance.GetClanWarData();
                DateTime date = TimeManager.Instance.GetServerTime();
                // The order cooldown ends this many minutes after the current server time. For
                // example, 10 minutes at 12:00 gives 12:10, which SetGiveOrdersButtonState then
                // compares against.
                clanData.clanWarsOrderDate = date.AddMinutes(ClanWarsManager.Instance.ordersCooldownInMinutes);
                GFFOnlineManager.Instance.ClanWarsGiveOrder(Clan.Current.teamId, cachedCapturePoint.MyTeamOptions.combatIndex, null);                
            }
            else
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(giveOrdersError), true);
                return;
            }
        }
    }
    #endregion

    #region Combat Button
    private void SetCombatButtonState()
    {
        combatError = string.Empty;

        // CanCombat may write its own error key through ref. The branches below overwrite it only
        // when they find a failure.
        bool playerCanCombat = cachedCapturePoint.CanCombat(ref combatError);
        bool isInWar = ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar;
        bool isInPreview = ClanWarsManager.Instance.ClanWarState == ClanWarState.InPreview;
        bool isSpectator = ClanWarsManager.Instance.IsSpectator;
        bool playerCanAttack = cachedCapturePoint.PlayerNextAttack < TimeManager.Instance.GetServerTime();

        // Combat starts as allowed and each branch may forbid it. Spectators are checked first,
        // then the war state.
        canCombat = true;

        if (isSpectator)
        {
            canCombat = false;
            combatError = "ERROR_SPECTATOR";
        }
        else if (isInWar)
        {
            if (playerCanCombat)
            {
                if (FighterManager.Instance.GetNumberOfAvailableFighters() <= 0)
                {
                    canCombat = false;
                    combatError = "ALL_FIGHTERS_BUSY_ERROR";
                }

                // This check runs after the fighter check, so its key wins when both fail.
                if (!playerCanAttack)
                {
                    canCombat = false;
                    combatError = "CAN_COMBAT_ERROR_WAIT_UNTIL_COOLDONW";
                }
            }
            else
            {
                // The key written by CanCombat is kept as the message.
                canCombat = false;
            }
        }
        else if (isInPreview)
        {
            canCombat = false;
            combatError = "CAN_COMBAT_ERROR_WAR_IN_PREVIEW";
        }
        else
        {
            canCombat = false;
            combatError = "CANT_COMBAT_ERROR_WHEN_WAR_END";
        }
                
        if (canCombat)
        {
            // The button stays clickable in both cases. The colour only signals the state, and a
            // forbidden click shows combatError.
            playButton.GetComponent<Image>().color = combatButtonActivateColor;            
        }
        else
        {
            playButton.GetComponent<Image>().color = deActivateButtonColor;            
        }
    }
    #endregion

    #region Give Orders Button
    private void SetGiveOrdersButtonState()
    {
        bool hasOrdersThisCapturePoint = ClanWarsManager.Instance.HasOrdersInThisCapturePoint(cachedCapturePoint.MyTeamOptions.combatIndex);
        bool roleCanGiveOrders = Clan.CurrentMember.role == ClanRole.CoChairman || Clan.CurrentMember.role == ClanRole.ClanMaster;
        bool cooldownFinished = TimeManager.Instance.GetServerTime() >= ClanWarsManager.Instance.GetClanWarData().clanWarsOrderDate;
        bool maxOrdersReached = ClanWarsManager.Instance.MyTeam.orders.Count >= ClanWarsManager.Instance.maxNumberOfOrders;
        bool isSpectator = ClanWarsManager.Instance.IsSpectator;

        // Every flag is reset to the default give-orders state before the checks below narrow it.
        giveOrdersButton.gameObject.SetActive(true);
        giveOrdersCooldown.SetActive(false);
        giveOrdersError = string.Empty;
        canGiveOrders = true;
        cancelOrders = false;
        SetGiveOrdersButtonAppereance();

        ClanWarDetails.WarOrder order = ClanWarsManager.Instance.GetUserGivenOrder();
        // When the user's own order targets this point, the button becomes a cancel button
        // whatever the role, the order count or the cooldown.
        if (order!=null && order.targetIndex == cachedCapturePoint.MyTeamOptions.combatIndex)
        {
            cancelOrders = true;
            SetGiveOrdersButtonAppereance();
        }
        else        
        {
            // The checks run in order: role, spectator, max orders, an existing order on this
            // point, then cooldown. The first match decides the state.
            if (!roleCanGiveOrders)
            {
                canGiveOrders = false;
                giveOrdersError = "GIVE_ORDERS_ERROR_NOT_MINIMUM_ROLE";
                SetGiveOrdersButtonAppereance();
            }
            else if (isSpectator)
            {
                canGiveOrders = false;
                cancelOrders = false;
                giveOrdersError = "ERROR_SPECTATOR";
                SetGiveOrdersButtonAppereance();
            }
            else if(maxOrdersReached)
            {
                canGiveOrders = false;
                giveOrdersError = "GIVE_ORDERS_ERROR_MAX_ORDERS_GIVEN";
                SetGiveOrdersButtonAppereance();
            }
            else if (hasOrdersThisCapturePoint)
            {
                canGiveOrders = false;
                giveOrdersError = "GIVE_ORDERS_ERROR_HAS_ORDERS";
                SetGiveOrdersButtonAppereance();
                return; 
            }
            else if (!cooldownFinished)
            {
                canGiveOrders = false;
                // While the cooldown runs, the button is hidden and a countdown is shown instead,
                // with no error key set.
                SetOrdersCooldownMode();
            }
        }        
    }

    /// <summary>
    /// The appearance follows a priority: the cancel look first, then the enabled colour, otherwise
    /// the disabled colour.
    /// </summary>
    private void SetGiveOrdersButtonAppereance()
    {
        if (cancelOrders)
        {
            giveOrdersButtonText.text = RebornLocalization.Get("_CANCEL");
            RebornLocalizationExt.ArabicFix(giveOrdersButtonText);
            giveOrdersButton.GetComponent<Image>().color = cancelYourOrderColor;
        }
        else if (canGiveOrders)
        {
            giveOrdersButtonText.text = RebornLocalization.Get("CAPTURE_POINT_INFO_GIVE_ORDERS");
            RebornLocalizationExt.ArabicFix(giveOrdersButtonText);
            giveOrdersButton.GetComponent<Image>().color = giveOrderActivateColor;
        }
        else
        {
            giveOrdersButtonText.text = RebornLocalization.Get("CAPTURE_POINT_INFO_GIVE_ORDERS");
            RebornLocalizationExt.ArabicFix(giveOrdersButtonText);
            giveOrdersButton.GetComponent<Image>().color = deActivateButtonColor;
        }
    }

    private void SetOrdersCooldownMode()
    {
        giveOrdersButton.gameObject.SetActive(false);
        giveOrdersCooldown.SetActive(true);
        // The method is found by its name string, and the first tick runs immediately.
        InvokeRepeating("SetOrdersCooldownTimer", 0f, 1f);
    }

    private void SetOrdersCooldownTimer()
    {
        DateTime date = TimeManager.Instance.GetServerTime();
        TimeSpan difference = ClanWarsManager.Instance.GetClanWarData().clanWarsOrderDate - date;

        // The text shows the seconds left until the order date. For example, an order date 90
        // seconds ahead formats 90 seconds.
        if (difference.TotalSeconds > 0)
        {
            giveOrdersCooldownText.text = Task<TaskTypes>.GetFormatedDate((float)difference.TotalSeconds);
        }
        else
        {
            // At the deadline the timer stops and the whole state is recomputed, which can bring
            // the button back.
            CancelInvoke("SetOrdersCooldownTimer");
            SetGiveOrdersButtonState();
        }
    }
    #endregion

    #region Cooldown timer

    private void SetCombatCooldownTimer()
    {   
        // The section is activated on every tick, including the final one that hides it again.
        cooldownSection.SetActive(true);
        TimeSpan difference = cachedCapturePoint.PlayerNextAttack - TimeManager.Instance.GetServerTime();
        float secondsLeft = (float)difference.TotalSeconds;

        if (secondsLeft > 0f)
        {
            cooldownTime.text = Task<TaskTypes>.GetFormatedDate(secondsLeft);
        }
        else
        {
            CancelInvoke("SetCombatCooldownTimer");
            cooldownSection.SetActive(false);
            // Combat permission and the button colour are recomputed now that the attack cooldown
            // has passed.
            SetCombatButtonState();
        }
    }
    #endregion
}
