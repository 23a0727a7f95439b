/*
 * Runs one fighter card in the combat fighter-selection list. It shows the fighter's name, class
 * icon, health, power, up to two skill previews and a thumbnail, and keeps a STATE that decides
 * what a click on the card does. Initialize must be called before anything else: it registers the
 * card by fighter id in the static CombatFighterInfos map and subscribes to the
 * quantity-restriction refresh events, while OnEnable and OnDisable hook the combat manager's
 * placement events. Clicks move the card between NON_PLACED, WAITING_TO_BE_PLACED and
 * ALREADY_PLACED through CombatManager calls. The static CurrentSelected tracks the card waiting
 * to be placed. Greying and darkening work on the graphics cached in originalColors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CombatFighterInfo : MonoBehaviour {
    /// <summary>
    /// Shared by every card. WaitingTobePlaced sets it; PlacingCancelled, RemoveFighter and
    /// AlreadyPlaced clear it. HandleOnClickEvent and OnQuantityRestrictionRefresh read it.
    /// </summary>
    public static CombatFighterInfo CurrentSelected;
    private static readonly string THUMBNAIL_CONFIG_ID;

    /// <summary>
    /// HandleOnClickEvent branches on this value. A click in BEING_PLACED returns at once, and DEAD
    /// matches no branch, so a click does nothing in either state.
    /// </summary>
    public enum STATE { NON_PLACED, WAITING_TO_BE_PLACED, BEING_PLACED, ALREADY_PLACED, MAXIMUM_REACHED, NOT_AVAILABLE, DEAD }

    public AbstractFighter alreadyAddedFighter;
    public GameObject alreadyPlacedMarker;
    public string asyncRequest;
    public GameObject backgroundWhenPlaced;
    public Material blackAndWhiteMaterial;
    public RebornButton button;
    public Image classIcon;
    public GameObject deadIcon;
    public FighterData fighterData;
    public Text fighterName;
    public Thumbnail fighterThumbnail;
    public FighterClassRestrictionsSV generalQuantityRestriction;
    /// <summary>
    /// Only the graphics in this array when SetOriginalColors runs go into originalColors, and
    /// those are what ToggleSelected and ToggleBW change.
    /// </summary>
    public MaskableGraphic[] graphicsToDisableIfBusy;
    public GFFBuyHardButton hardButton;
    public GameObject healthAndPower;
    /// <summary>
    /// Set by Initialize and Refresh from status.Initialize. While true,
    /// OnQuantityRestrictionRefresh returns without touching the state.
    /// </summary>
    public bool isBusy;
    public Slider life;
    public GameObject lockIcon;
    private Infirmary m_infirmaryBuild;
    public Color maxCapacityColor;
    /// <summary>
    /// Maps each graphic to its undarkened colour so ToggleSelected(false) can restore it.
    /// </summary>
    public Dictionary<MaskableGraphic, Color> originalColors = new Dictionary<MaskableGraphic, Color>();
    public Text power;
    public FighterClassRestrictionsSV quantityRestriction;
    public SkillPreviewInfo skillPreviewSlot1;
    public SkillPreviewInfo skillPreviewSlot2;
    public STATE state;
    public FighterStatusUI status;
    public FighterTooltipButton tooltipButton;

    #region Variables (public)
    /// <summary>
    /// Keyed by fighter id. Initialize uses Dictionary.Add, so a second card with the same id
    /// throws. OnDestroy on any card sets the whole map to null.
    /// </summary>
    public static Dictionary<string, CombatFighterInfo> CombatFighterInfos { get; private set; }

    public Infirmary InfirmaryBuild {
        get { return m_infirmaryBuild; }
    }
    #endregion

    static CombatFighterInfo() {
        THUMBNAIL_CONFIG_ID = "COMBAT";
    }

    #region Monobehaviour
    /// <summary>
    /// Reads CombatManager.Instance without a null check, unlike OnDisable.
    /// </summary>
    void OnEnable() {
        CombatManager.Instance.placeFighterState.OnFighterPlaced += HandleOnFighterPlaced;
        CombatManager.Instance.OnFighterAdded += HandleOnFighterAdded;
    }

    void OnDisable() {
        if(CombatManager.Instance != null) {
            CombatManager.Instance.placeFighterState.OnFighterPlaced -= HandleOnFighterPlaced;
            CombatManager.Instance.OnFighterAdded -= HandleOnFighterAdded;
        }

        if(alreadyAddedFighter != null) {
            alreadyAddedFighter.OnClickedUp -= PlacedFighterClicked;
        }

        // asyncRequest is the name Initialize gives to the thumbnail request, so this cancels that
        // card's pending draw.
        FighterManager.Instance.RemoveAsyncRequest(asyncRequest);
        if(fighterThumbnail != null) { fighterThumbnail.onShow -= FighterThumbnailOnOnShow; }
    }

    void OnDestroy() {
        fighterThumbnail.DestroyThumbnail();
		CombatFighterInfos = null;
    }
    #endregion

    #region Methods (public)
    /// <summary>
    /// The order matters. Colours are cached before any toggle runs. Busy status is known before
    /// the restriction refresh, which returns early while busy. asyncRequest is set before
    /// SetThumbnail uses it as the request key.
    /// </summary>
    public void Initialize(FighterData _fighter) {
        fighterData = _fighter;

        if(CombatFighterInfos == null) { CombatFighterInfos = new Dictionary<string, CombatFighterInfo>(); }
        CombatFighterInfos.Add(_fighter.id, this);

        SetAsPlaced(false);

        deadIcon.gameObject.SetActive(false);
        // The class limit and the ALL limit. OnQuantityRestrictionRefresh calls
        // IsMeetingRestriction on both whenever the class one is not null.
        quantityRestriction = CombatManager.Instance.GetFighterClassRestriction(_fighter.type);
        generalQuantityRestriction = CombatManager.Instance.GetFighterClassRestriction(FighterTypes.ALL);

        if(quantityRestriction != null) {
            quantityRestriction.OnRefresh += OnQuantityRestrictionRefresh;
        }

        if(generalQuantityRestriction != null) {
            generalQuantityRestriction.OnRefresh += OnGeneralQuantityRestrictionRefresh;
        }

        var classSprite = FighterManager.Instance.GetClassSprite(_fighter.type);
        classIcon.sprite = classSprite;

        // Hero names are localization keys; other fighters' names are shown as stored.
        if(_fighter.type == FighterTypes.HERO) {
            fighterName.text = RebornLocalization.Get(_fighter.name);
        } else {
            fighterName.text = _fighter.name;
        }

        fighterName.ArabicFix();
        life.normalizedValue = _fighter.normalizedHealth;
        // Must run before ToggleAvailable or AlreadyPlaced below, because both tint only the
        // graphics cached here.
        SetOriginalColors();

        // Skills
        int i = 0;
        // Fills at most two slots, and i counts only skills that loaded. For example, with three
        // skills where the first fails to load, the second goes to slot 1, the third to slot 2,
        // and the loop then stops at i == 2.
        foreach (var fighterInitialActiveSkill in _fighter.activeSkills) {
            if (i > 1) break;

            SkillScriptableObject currentSkillSo =
                FighterManager.Instance.LoadSkill(fighterInitialActiveSkill.Key, false);

            // A skill that fails to load is skipped and does not use up a slot.
            if (!currentSkillSo) continue;

            SkillPreviewInfo currentSkillSlot = null;

            if (i % 2 == 0) {
                currentSkillSlot = skillPreviewSlot1;
            } else {
                currentSkillSlot = skillPreviewSlot2;
            }

            currentSkillSlot.Initialize(currentSkillSo as ActiveSkillSO, _fighter);

            i++;
        }

        // Hides any slot the loop left empty: both when no skill loaded, slot 2 when only one did.
        if (i == 0) {
            skillPreviewSlot1.ToggleOff();
            skillPreviewSlot2.ToggleOff();
        }
        else if (i == 1) {
            skillPreviewSlot2.ToggleOff();
        }

        if(tooltipButton == null) { tooltipButton = GetComponent<FighterTooltipButton>(); }

        // A fighter already on the battlefield is shown as placed straight away.
        AbstractFighter alreadyExistentFighter = CombatManager.Instance.GetFighter(_fighter.id);

        if(alreadyExistentFighter != null) {
            AlreadyPlaced(alreadyExistentFighter);
        }

        // In this match type the status check is skipped, so the card is never busy, and its life
        // bar is hidden.
        bool isDailyBoss = CombatManager.Instance.MatchSnapshot.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG;

        // The && short-circuits, so status.Initialize is not called at all in a daily boss match.
        isBusy = !isDailyBoss && status.Initialize(_fighter, this);

        if(!(isBusy)) {
            healthAndPower.gameObject.SetActive(true);
            status.gameObject.SetActive(false);
            OnQuantityRestrictionRefresh();
            OnGeneralQuantityRestrictionRefresh();

            if (isDailyBoss) {
                life.gameObject.SetActive(false);
            }
        } else {
            // Sets NOT_AVAILABLE and darkens and greys the card, so a click only shows an error.
            ToggleAvailable(false);
            healthAndPower.gameObject.SetActive(false);
            status.gameObject.SetActive(true);
        }

        // A class quantity of 0 shows the lock icon. HandleOnClickEvent uses that icon to choose
        // the "type locked" message.
        if(quantityRestriction != null && quantityRestriction.quantity == 0) {
            SetAsLocked(true);
        } else {
            SetAsLocked(false);
        }

        // A dead fighter that is not busy gets the infirmary button and dead look, except in a
        // daily boss match.
        if(_fighter.IsDead() && !isBusy) {
            if(!isDailyBoss) {
                CheckLife(_fighter);
            }
        }

        power.text = fighterData.power.ToString();
        power.ArabicFix();

        UpdateToolTip();

        // Also used by OnDisable to cancel the request.
        asyncRequest = "CombatFighterInfo" + fighterData.id;

        button.OnClickEvent += HandleOnClickEvent;

        // true forces the auto-hide refresh and subscribes to onShow.
        SetThumbnail(true);
    }

    /// <summary>
    /// Uses the first building whose key contains "Infirmary". With one, it shows the finish-now
    /// button with the healing time; without one, it hides the button. Either way the card is
    /// marked dead.
    /// </summary>
    public void CheckLife(FighterData _fighter) {
        BuildingData infirmaryData = null;
        float timeToHeal = 0;

        foreach(var kvp in GameFSM.gameData.buildings) {
            if(kvp.Key.Contains("Infirmary")) {
                infirmaryData = kvp.Value;
                break;
            }
        }

        if(infirmaryData != null) {
            hardButton.gameObject.SetActive(true);
            timeToHeal = InfirmaryBuild.GetHealingTime(_fighter, infirmaryData);

            // The free variant is used only when the remote switch is on and the heal time is
            // within the threshold. For example, a threshold of 300 with a heal time of 120 shows
            // the free button, while 600 shows the paid button with its time.
            if(RemoteSettingsController.Instance.LiveSettings.FreeButton &&
                    InfirmaryBuild.GetHealingTime(_fighter, infirmaryData) <= RemoteSettingsController.Instance.SecondsForFreeButtonToAppear) {
                hardButton.Initialize(string.Empty, 	"Infirmary", HardButtonPush);
            } else {
                hardButton.Initialize(timeToHeal, string.Empty,   "Infirmary", HardButtonPush);
            }

            status.SetDeadType();
        } else {
            hardButton.gameObject.SetActive(false);
        }

        SetAsDead();
    }

    /// <summary>
    /// Builds a throwaway fighter with the match's stat bonus only to read its computed stats into
    /// the tooltip, then destroys it.
    /// </summary>
    public void UpdateToolTip() {
        tooltipButton.fighterData = fighterData;
        tooltipButton.power = fighterData.power;
        tooltipButton.fighterStatBonus = CombatManager.Instance.MatchSnapshot.playerInfo.fighterStatBonus;

        var shadowFighter = FighterManager.Instance.InstantiateFighter(fighterData, false, tooltipButton.fighterStatBonus, new[] { default(FIGHTER_PREFABS) });
        tooltipButton.fighterStats = shadowFighter.GetComponent<FighterStatsMonobehaviourWrapper>().fighterStats;
        Destroy(shadowFighter);
    }

    /// <summary>
    /// The interaction is tracked on every push, but only a paid push spends gems, restores full
    /// health, revives the card, re-checks the limits, hides the button, refreshes and saves the
    /// game.
    /// </summary>
    void HardButtonPush(bool _paid) {
        EventTracker.Instance.UIInteraction("FinishNow", "COMBAT_RESURRECTION", "Fighter");

        if(_paid) {
            EventTracker.Instance.RemoveResource(
                ResourceTypes.GEMS,
                hardButton.TotalHardCost,
                EventTracker.ResourcesEventsTypes.FIGHTER_HEALING,
                TaskTypes.HEALING.ToString());

            SetLifeFull();
            SetAsLive();

            OnQuantityRestrictionRefresh();
            OnGeneralQuantityRestrictionRefresh();

            hardButton.gameObject.SetActive(false);
            Refresh(true);
            SaveGameManager.Instance.SaveGame();
        }
    }

    /// <summary>
    /// Health goes to 1 before Refresh, so fighterData no longer counts as dead and Refresh takes
    /// the live path.
    /// </summary>
    public void SetLifeFull() {
        fighterData.normalizedHealth = 1;

        Refresh(true);

        life.value = fighterData.normalizedHealth;

        SetOriginalColors();
    }

    /// <summary>
    /// Captures the graphics' current colours. If it runs while a card is darkened, the darkened
    /// colours become the ones restored. A graphic listed twice makes Add throw.
    /// </summary>
    public void SetOriginalColors() {
        originalColors.Clear();

        MaskableGraphic[] graphs = graphicsToDisableIfBusy;
        for(int i = 0; i < graphs.Length; i++) {
            var graph = graphs[i];
            originalColors.Add(graph, graph.color);
        }
    }

    /// <summary>
    /// With initialization set, the auto-hide refresh runs first, so the enabled check sees the
    /// current visibility. A hidden thumbnail is drawn later through onShow, which calls back here
    /// with false and so adds no second subscription.
    /// </summary>
    void SetThumbnail(bool initialization) {
        if(initialization) {
            fighterThumbnail.GetComponent<ScrollAutoHideElement>().ForceRefresh();
        }

        if (fighterThumbnail.enabled) {
            FighterThumbnailsDrawerHelper.DrawThumbnail(fighterThumbnail, fighterData, asyncRequest);
        }

        if(initialization) {
            fighterThumbnail.onShow += FighterThumbnailOnOnShow;
        }
    }

    /// <summary>
    /// Dead means either the stored data or the fighter on the field is dead. healthModified set to
    /// true skips the thumbnail redraw.
    /// </summary>
    public void Refresh(bool healthModified = false) {
        bool isDead = fighterData.IsDead() || (alreadyAddedFighter != null && alreadyAddedFighter.IsDead());

        if(!healthModified) { SetThumbnail(true); }

        if(isDead) {
            SetAsDead();
        } else {
            // When the fighter is on the field, its live life percentage drives the slider.
            // Otherwise busy status is re-evaluated, and a free card goes back to NON_PLACED.
            AbstractFighter alreadyExistentFighter = CombatManager.Instance.GetFighter(fighterData.id);

            if(alreadyExistentFighter != null) {

                AlreadyPlaced(alreadyExistentFighter);

                life.value = alreadyExistentFighter.MyLifeModule.GetPercentage();
            } else {
                bool isDailyBoss = CombatManager.Instance.MatchSnapshot.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG;
                isBusy = !isDailyBoss && status.Initialize(fighterData, this);

                if(!isBusy) {
                    healthAndPower.gameObject.SetActive(true);
                    status.gameObject.SetActive(false);

                    ToggleAvailable(true);

                    power.text = fighterData.power.ToString();

                    // Also returns the combat manager to its idle state.
                    PlacingCancelled();
                }
            }

            OnGeneralQuantityRestrictionRefresh();
        }
    }

    /// <summary>
    /// Clicking another card first cancels the current selection, unless that one is already being
    /// placed. Clicking the selected card again only cancels it, through CurrentSelected, which is
    /// this card.
    /// </summary>
    void HandleOnClickEvent(GameObject _source) {
        if(state == STATE.BEING_PLACED) {
            return;
        }

        bool proceedChecking = true;

        if(CurrentSelected != null) {
            if(CurrentSelected == this) {
                proceedChecking = false;
            }

            if(CurrentSelected.state != STATE.BEING_PLACED) {
                CurrentSelected.PlacingCancelled();
            }
        }

        if(!(proceedChecking)) { return; }

        if(state == STATE.NON_PLACED) {
            WaitingTobePlaced();
        } else if(state == STATE.WAITING_TO_BE_PLACED) {
            PlacingCancelled();
        } else if(state == STATE.ALREADY_PLACED) {
            RemoveFighter(fighterData);
        } else if(state == STATE.NOT_AVAILABLE) {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FIGHTER_NOT_AVAILABLE"));
        } else if(state == STATE.MAXIMUM_REACHED) {
            string errorMessage;

            // The lock icon, set when the class quantity is 0, chooses the locked message over the
            // capacity message. Non-hero capacity messages insert the localized class name.
            if(lockIcon.activeSelf) {
                errorMessage = RebornLocalization.Get("FIGHTER_TYPE_LOCKED");
            } else {
                errorMessage = string.Empty;
                string target = string.Empty;

                if(fighterData.type == FighterTypes.HERO) {
                    errorMessage = RebornLocalization.Get("MAX_HEROES_CAPACITY");
                } else {
                    target = RebornLocalization.Get(fighterData.type.ToString());
                    errorMessage = RebornLocalization.Get("MAX_FIGHTERS_CAPACITY", new[] { target });
                }
            }

            ErrorMessageManager.Instance.ShowError(errorMessage);
        }
    }

    /// <summary>
    /// Only the player's placements move the card to BEING_PLACED.
    /// </summary>
    void HandleOnFighterPlaced(FighterData _fighter, bool _isPlayer) {
        if(_fighter == fighterData) {
            if(_isPlayer) {
                BeingPlaced();
            }
        }
    }

    /// <summary>
    /// Matched by id. Only the player's fighters mark the card as placed and link it to the spawned
    /// fighter.
    /// </summary>
    void HandleOnFighterAdded(AbstractFighter _fighter, bool _isPlayer) {
        if(_fighter.HasData() && _fighter.Data.id == fighterData.id) {
            if(_isPlayer) {
                AlreadyPlaced(_fighter);
            }
        }
    }

    /// <summary>
    /// Clicking the placed fighter removes it only while this card is active in the hierarchy and
    /// no card is waiting to be placed.
    /// </summary>
    void PlacedFighterClicked(AbstractFighter _who) {
        if(gameObject.activeInHierarchy) {
            if(CurrentSelected == null) {
                RemoveFighter(_who.Data);
            }
        }
    }

    /// <summary>
    /// Skipped while busy and for the card currently selected. When either the class limit or the
    /// ALL limit fails, a NON_PLACED card becomes MAXIMUM_REACHED and a waiting card is cancelled.
    /// Once both limits pass, a MAXIMUM_REACHED card returns to NON_PLACED. Other states are left
    /// as they are.
    /// </summary>
    public void OnQuantityRestrictionRefresh() {
        if(isBusy) {
            return;
        }

        if(quantityRestriction != null) {
            if(CurrentSelected != this) {
                bool isMeetingRestrictions = quantityRestriction.IsMeetingRestriction() && generalQuantityRestriction.IsMeetingRestriction();

                if(!isMeetingRestrictions) {
                    if(state == STATE.NON_PLACED) {
                        ToggleBecauseMaxCapapacity(true);
                    } else if(state == STATE.WAITING_TO_BE_PLACED) {
                        PlacingCancelled();
                    }
                } else if(state == STATE.MAXIMUM_REACHED) {
                    ToggleBecauseMaxCapapacity(false);
                }
            }
        }
    }

    public void OnGeneralQuantityRestrictionRefresh() {
        OnQuantityRestrictionRefresh();
    }
    #endregion

    #region Methods (private)
    void FighterThumbnailOnOnShow() {
        SetThumbnail(false);
    }

    /// <summary>
    /// CurrentSelected is set before the combat manager switches to placement mode.
    /// </summary>
    void WaitingTobePlaced() {
        state = STATE.WAITING_TO_BE_PLACED;
        CurrentSelected = this;
        ToggleSelected(true);
        ToggleBW(false);
        CombatManager.Instance.GoToPlaceFighter(fighterData);
        RefreshQuantityIcon();
    }

    /// <summary>
    /// The request removed here is keyed by fighter id, not by asyncRequest. CurrentSelected is
    /// cleared whichever card held it.
    /// </summary>
    void PlacingCancelled() {
        if(state == STATE.WAITING_TO_BE_PLACED) {
            FighterManager.Instance.RemoveAsyncRequest(fighterData.id);
        }

        state = STATE.NON_PLACED;
        CurrentSelected = null;

        CombatManager.Instance.GoToIdleState();

        ToggleSelected(false);
        ToggleBW(false);
        ToggleBecauseMaxCapapacity(false);
        RefreshQuantityIcon();
    }

    /// <summary>
    /// Expects alreadyAddedFighter to be set, which happens in the ALREADY_PLACED state and when
    /// the placed fighter is clicked.
    /// </summary>
    void RemoveFighter(FighterData _fighter) {
        if(_fighter == null) {
            return;
        }

        alreadyAddedFighter.OnClickedUp -= PlacedFighterClicked;
        alreadyAddedFighter = null;
        state = STATE.NON_PLACED;
        CurrentSelected = null;
        ToggleSelected(false);

        ToggleBW(false);
        SetAsPlaced(false);
        RefreshQuantityIcon();

        CombatManager.Instance.RemoveFighterFromTempList(_fighter.id);
    }

    void BeingPlaced() {
        state = STATE.BEING_PLACED;
        ToggleSelected(true);
        ToggleBW(false);
    }

    /// <summary>
    /// Detaches the handler from any earlier fighter. The remove-then-add on the new fighter leaves
    /// exactly one subscription, even when the same fighter is passed again.
    /// </summary>
    void AlreadyPlaced(AbstractFighter _fighter) {
        state = STATE.ALREADY_PLACED;

        CurrentSelected = null;

        if(alreadyAddedFighter != null) {
            alreadyAddedFighter.OnClickedUp -= PlacedFighterClicked;
        }

        alreadyAddedFighter = _fighter;
        alreadyAddedFighter.OnClickedUp -= PlacedFighterClicked;
        alreadyAddedFighter.OnClickedUp += PlacedFighterClicked;

        SetAsPlaced(true);
    }

    /// <summary>
    /// false puts the card in NON_PLACED, whatever state it was in before.
    /// </summary>
    void ToggleBecauseMaxCapapacity(bool _maxCapacity) {
        if(_maxCapacity) {
            state = STATE.MAXIMUM_REACHED;
        } else {
            state = STATE.NON_PLACED;
        }

        ToggleBW(_maxCapacity);
        RefreshQuantityIcon();
    }

    /// <summary>
    /// Greys the card and hides life and power behind the dead icon. The finish-now button is
    /// handled separately in CheckLife.
    /// </summary>
    void SetAsDead() {
        state = STATE.DEAD;

        SetAsPlaced(false);
        ToggleSelected(false);
        ToggleBW(true);
        life.gameObject.SetActive(false);
        deadIcon.gameObject.SetActive(true);
        power.gameObject.SetActive(false);
    }

    void SetAsLive() {
        state = STATE.NON_PLACED;
        SetAsPlaced(false);
        ToggleSelected(false);
        ToggleBW(false);
        life.gameObject.SetActive(true);
        deadIcon.gameObject.SetActive(false);
        power.gameObject.SetActive(true);
    }

    /// <summary>
    /// Despite the parameter name, this only shows or hides the placed marker and background.
    /// </summary>
    void SetAsPlaced(bool _selected) {
        alreadyPlacedMarker.gameObject.SetActive(_selected);
        backgroundWhenPlaced.gameObject.SetActive(_selected);
    }

    /// <summary>
    /// Unavailable means darkened and greyed with the life bar hidden; available restores both and
    /// sets NON_PLACED.
    /// </summary>
    void ToggleAvailable(bool _toggle) {
        ToggleSelected(!_toggle);
        ToggleBW(!_toggle);

        if(!_toggle) {
            state = STATE.NOT_AVAILABLE;
            life.gameObject.SetActive(false);
        } else {
            state = STATE.NON_PLACED;
            life.gameObject.SetActive(true);
        }
    }

    void ToggleSelected(bool _toggle) {
        foreach(KeyValuePair<MaskableGraphic, Color> kvp in originalColors) {
            if(kvp.Key == null) {
                continue;
            }

            // Halves the brightness (b = 0.5) of the cached colour but keeps its hue and
            // saturation. Turning it off restores the cached colour.
            if(_toggle) {
                HSBColor color = new HSBColor(kvp.Value);
                color.b = 0.5f;
                kvp.Key.color = color.ToColor();
            } else {
                kvp.Key.color = kvp.Value;
            }
        }
    }

    public void ToggleBW(bool _toggle) {
        foreach(KeyValuePair<MaskableGraphic, Color> kvp in originalColors) {
            if(kvp.Key == null) {
                continue;
            }

            if(_toggle) {
                kvp.Key.material = blackAndWhiteMaterial;
            } else {
                // A null material makes the UI graphic fall back to its default material, which
                // undoes the black-and-white effect.
                kvp.Key.material = null;
            }
        }
    }

    public void SetAsLocked(bool _toggle) {
        lockIcon.SetActive(_toggle);
    }

    /// <summary>
    /// The class icon takes maxCapacityColor only in MAXIMUM_REACHED, and white in every other
    /// state.
    /// </summary>
    void RefreshQuantityIcon() {
        if(state == STATE.MAXIMUM_REACHED) {
            if(classIcon != null) {
                classIcon.color = maxCapacityColor;
            }
        } else {
            if(classIcon != null) {
                classIcon.color = Color.white;
            }
        }
    }
    #endregion
}
