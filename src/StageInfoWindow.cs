/*
 * Shows a pre-combat info window for a match or one of its stages and sends the player into
 * combat. Both Open overloads store the match, stage index and HQ level in fields that the shield,
 * frame, cost and scene helpers read later, so Open must run first. Each cloned frame is recorded
 * in garbage, which Close destroys. A paid attack goes to GoToCombat, which charges the stage
 * cost, builds a snapshot and changes scene. An unpaid one opens the hard-currency purchase
 * window, whose callback re-enters GoToCombat.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class StageInfoWindow : GFFWindow
{
    public event OnStageInfoWindowOpen OnOpen;

    /// <summary>
    /// Opens the match-level view. isStage is false, so Close restores the HUD, and the stage index
    /// starts at 0.
    /// </summary>
    public void Open(SerializableChainedMatch _match, string _titleKey, int _hqLevel)
    {
        base.Open();
        DisableHud();
        match = _match;
        hqLevel = _hqLevel;
        isStage = false;
        title.text = RebornLocalization.Get(_titleKey);

        title.ArabicFix();
        ChangeShield(match);

        // More than one stage at this HQ level gets the chained frame and tooltip. Otherwise the
        // first stage's mode drives the tooltip and the plain combat frame.
        if (_match.GetStagesCount(true, hqLevel) > 1)
        {
            tooltip.Initialize(MatchMode.CHAINED);
            InstantiateChainedFrame();
            numberOfStage = 0;
        }
        else
        {
            InstantiateCombatFrame();
            numberOfStage = 0;
            tooltip.Initialize(_match.stages[0].matchMode);
        }

        // If there is a back button, clicking it closes the window. Only when there is no back
        // button is the combat button wired to OnAttackPaidCallback.
        if (backButton != null)
            backButton.OnClickEvent += OnBackButtonClicked;
        else if (combatButton != null)
            combatButton.Initialize(null, 0.0f, OnAttackPaidCallback, "WORLD_MAP_ATTACK", null);
    }

    /// <summary>
    /// Opens the view for one stage and raises OnOpen. The tooltip and frame use the given stage
    /// index instead of stage 0.
    /// </summary>
    public void Open(SerializableChainedMatch _match, int _stageNumber, int _hqLevel)
    {
        base.Open();
        DisableHud();
        match = _match;
        if (OnOpen != null)
            OnOpen();
        isStage = true;
        numberOfStage = _stageNumber;
        hqLevel = _hqLevel;
        backButton.OnClickEvent += OnBackButtonClicked;
        // The InstantiateCombatFrame(int) call below replaces this match-level shield with the
        // stage shield.
        ChangeShield(match);
        tooltip.Initialize(_match.stages[_stageNumber].matchMode);
        InstantiateCombatFrame(numberOfStage);
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        if (!isStage)
        {
            EnabledHud();
        }
       
        if (backButton != null)
            backButton.OnClickEvent -= OnBackButtonClicked;
        // Destroys every frame the Instantiate helpers cloned into the placeholder.
        for (var i = 0; i < garbage.Count; i++)
            Destroy(garbage[i]);
    }

    public void InstantiateChainedFrame()
    {
        var frame = Instantiate(chainedCombatFrame);
        // Passing false keeps the prefab's local values under the placeholder. The next line
        // zeroes the position so the frame sits at the placeholder's origin.
        frame.transform.SetParent(framePlaceHolder.transform, false);
        frame.transform.localPosition = new Vector3(0f, 0f, 0f);
        // The chained frame is initialized with the current live event's data id rather than the
        // HQ level.
        frame.Initialize(match, LiveEventManager.Instance.currentEvent.GetEventDataID());
        garbage.Add(frame.gameObject);
    }

    public void InstantiateCombatFrame()
    {
        var frame = Instantiate(combatFrame);
        frame.transform.SetParent(framePlaceHolder.transform, false);
        frame.transform.localPosition = new Vector3(0f, 0f, 0f);
        frame.Initialize(match, hqLevel);
        garbage.Add(frame.gameObject);
    }

    public void InstantiateCombatFrame(int _stageNumber)
    {
        ChangeShield(match, _stageNumber);
        var frame = Instantiate(combatFrame);
        frame.transform.SetParent(framePlaceHolder.transform, false);
        frame.transform.localPosition = new Vector3(0f, 0f, 0f);
        frame.Initialize(match,_stageNumber, hqLevel);
        garbage.Add(frame.gameObject);  

    }

    public void OnBackButtonClicked(GameObject _source)
    {
        Close(true);
    }

    /// <summary>
    /// Combat button callback. True means the cost is covered, so combat starts with a sound. False
    /// shows the missing amount of the first cost entry in the purchase window.
    /// </summary>
    public void OnAttackPaidCallback(bool _paid)
    {
        if (_paid)
        {
            GoToCombat(true, false);
            SoundManager.Instance.Play2DSound(toCombatAudioClip);
        }
        else
        {
            var _usableResources = GetStageCost();
            if (_usableResources != null)
            {
                var diff = GFFResourcesManager.Instance.GetResourcesDiff(_usableResources[0]);
                GFFBuyHardWindow.Instance.Open("BUY_RESOURCES_TO_COMBAT", GoToCombatWithHardCoins, diff);
            }
        }
    }

    protected void GoToCombat(bool _paid, bool _hard)
    {
        var coin = GetSceneName();
        EventTracker.Instance.UIInteraction("GoTo", coin, "Scene");

        if (_paid)
        {
            // This branch charges the first cost entry of the current stage. Because _paid is true
            // here, GoToCombatScene receives false.
            var _cost = GetStageCost();
            if (_cost != null)
            {
                var _con = _cost[0];
                GFFResourcesManager.Instance.TrySubstract(_con, null);
                // Hard-coin entries were already tracked as HARD_COIN spending in
                // GoToCombatWithHardCoins, so this removal is tracked only for normal payments.
                if (!_hard)
                {
                    EventTracker.Instance.RemoveResource(_con.type, _con.quantity, EventTracker.ResourcesEventsTypes.Combat, "Start");
                }
            }

            var snapshot = match.GenerateMatchSnapshot(numberOfStage, hqLevel);
            GameFSM.Instance.GoToCombatScene(snapshot, !_paid);
        }
        Close();
    }

    /// <summary>
    /// Purchase window callback. On success it records the hard-coin total from the window's
    /// button, then enters combat with the hard flag, which still subtracts the stage cost.
    /// </summary>
    protected void GoToCombatWithHardCoins(bool _paid)
    {
        if (_paid)
        {
            var toll = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;  
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, toll, EventTracker.ResourcesEventsTypes.Combat, "Start");
            GoToCombat(_paid, true);
        }
    }

    /// <summary>
    /// Chooses the shield by stage array length: several stages get the chained shield. A single
    /// stage is matched by its mode, read from the match field rather than the parameter. Unlisted
    /// modes leave the sprite unchanged.
    /// </summary>
    public void ChangeShield(SerializableChainedMatch _match)
    {
        if(_match.stages.Length > 1)
        {
            eventShield.sprite = chainedShield;
        }
        else
        {
            var _firstStageMatchMode = match.stages[0].matchMode;
            switch (_firstStageMatchMode)
            {

                case MatchMode.ROUNDS_HORDE:
                    eventShield.sprite = hordeShield;
                    break;
                case MatchMode.ROUNDS_SURVIVAL:
                    eventShield.sprite = survivorShield;

                    break;
                case MatchMode.ROUNDS:
                    eventShield.sprite = combatsShield;
                    break;
                case MatchMode.DEFAULT:
                    eventShield.sprite = defaultShield;
                    break;
                case MatchMode.RANDOM:
                    eventShield.sprite = defaultShield;
                    break;
            }
        }
        

    }
    /// <summary>
    /// Applies the same mapping to one stage of the match field. RANDOM is resolved before the
    /// switch, and an index outside stages throws.
    /// </summary>
    public void ChangeShield(SerializableChainedMatch _match, int _stageNumber)
    {
        var stageMatchMode = match.stages[_stageNumber].matchMode;
        if (stageMatchMode == MatchMode.RANDOM)
        {
            eventShield.sprite = defaultShield;
        }
        else
        {
            switch (stageMatchMode)
            {

                case MatchMode.ROUNDS_HORDE:
                    eventShield.sprite = hordeShield;
                    break;
                case MatchMode.ROUNDS_SURVIVAL:
                    eventShield.sprite = survivorShield;

                    break;
                case MatchMode.ROUNDS:
                    eventShield.sprite = combatsShield;
                    break;
                case MatchMode.DEFAULT:
                    eventShield.sprite = defaultShield;
                    break;
            }
        }
    }


    public void SetImageBackgroundAndTitleFromEvent(Texture2D _image, string _titleKey)
    {
        if (_image != null)
        {
            eventBg.gameObject.SetActive(true);
            // Wraps the whole texture in a new sprite pivoted at its center. A null image hides
            // the background instead.
            var _sprite = Sprite.Create(_image, new Rect(0f,0f,_image.width,_image.height), new Vector2(.5f,.5f));
            eventBg.sprite = _sprite;
        }
        else
        {
            eventBg.gameObject.SetActive(false);
        }

        title.text = RebornLocalization.Get(_titleKey);
        title.ArabicFix();
    }
    /// <summary>
    /// This overload also tints the background. In both overloads the title is localized and
    /// Arabic-fixed.
    /// </summary>
    public void SetImageBackgroundAndTitleFromEvent(Sprite _image, string _titleKey, Color color)
    {
        if (_image != null)
        {
            eventBg.gameObject.SetActive(true);
            eventBg.sprite = _image;
            eventBg.color = color;
        }
        else
        {
            eventBg.gameObject.SetActive(false);
        }

        title.text = RebornLocalization.Get(_titleKey);
        title.ArabicFix();
    }

    public void DisableHud()
    {
        MapHud.Instance.hud.gameObject.SetActive(false);
        MapHud.Instance.resources.gameObject.SetActive(false);
    }

    public void EnabledHud()
    {
        MapHud.Instance.hud.gameObject.SetActive(true);
        MapHud.Instance.resources.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the NORMAL-difficulty costs of the current stage's configured match, or null when
    /// there is none. Callers read only element 0.
    /// </summary>
    public GFFResourcesCollection[] GetStageCost()
    {
        GFFResourcesCollection[] _toll = null;
        BaseMatch configuredMatch;

        configuredMatch = match.GetConfiguredMatch(numberOfStage);
        if (configuredMatch != null)
            _toll = configuredMatch.GetCosts(MatchDifficulties.NORMAL);
        return _toll;
    }

    public string GetSceneName()
    {
        // Stays empty when no match is configured for the current stage. The result is sent to
        // tracking before combat.
        var _scene = string.Empty;
            var _match = match.GetConfiguredMatch(numberOfStage);
            if (_match != null)
                _scene = _match.scene;
        return _scene;
    }

}
