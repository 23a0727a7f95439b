/*
 * Drives the contextual button panel that floats over a selected city building, deciding which
 * actions (upgrade, info, special window, hire, place or claim statue, cancel, pay to finish) are
 * shown and enabled for that building's current tasks, level and mode. Open binds the panel to a
 * building, and ConfigureButtons rebuilds the button set from the task manager's active tasks;
 * every task event, cancel or quick-complete ends in DisableAllActiveIcons followed by
 * ConfigureButtons so no stale button survives. Handlers for buttons, the task bar and the task
 * manager are attached in OnEnable and detached in OnDisable, so they exist only while the panel
 * is active. A separate statue mode, entered through UpdateButtonForReplaceStatue or
 * UpdateButtonForRemoveStatue, cycles the camera through the city's statues and keeps m_newStatue,
 * m_statuesInCity and m_onRemove until a claim or replace clears them.
 */
using Reborn.TaskManaging;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class BuildingSelectedButtons : MonoBehaviour
{
    /// <summary>
    /// Derives barGO from the bar's parent when it is not assigned, since later code toggles that
    /// parent object rather than the bar itself, then starts the panel hidden until Open is called.
    /// </summary>
    protected void Awake()
    {
        if(barGO == null)
        {
            barGO = bar.transform.parent.gameObject;
        }


        gameObject.SetActive(false);
    }

    /// <summary>
    /// Button and task bar handlers are attached here and removed in OnDisable, so they fire only
    /// while the panel is visible. Both upgradeButton and infoButton route to OnClickEventedInfo,
    /// opening the same building window. Task manager events are hooked only if its instance
    /// already exists.
    /// </summary>
    void OnEnable()
    {
        leftButton.OnClickEvent += OnLeftButtonClicked;
        rightButton.OnClickEvent += OnRightButtonClicked;
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleOnTaskAdded;
            TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
        }

        replaceButton.OnClickEvent += OnReplaceButton;
        cancelButton.OnClickEvent += OnClickEventCancel;
        upgradeButton.OnClickEvent += OnClickEventedInfo;
        hireGladiatorButton.OnClickEvent += OnHireTouch;
        placeStatueButton.OnClickEvent += OnPlaceStatueButton;
        specialButton.OnClickEvent += OnClickEventedSpecial;
        bar.OnTaskSwitch += OnTaskSwitch;
        claimStatueButton.OnClickEvent += ClaimStatueButton_OnClickEvent;
        infoButton.OnClickEvent += OnClickEventedInfo;
    }

    /// <summary>
    /// While the bar has a selected task, the quick-complete button's countdown is refreshed every
    /// frame from that task's remaining seconds.
    /// </summary>
    void Update()
    {
        if(bar.HasAnActiveTask())
        {
            hardCoinButton.RefreshTime(bar.GetSelectedTask().GetRemainingSeconds());
        }
    }

    /// <summary>
    /// Only a building carrying a GladiatorResidence listens for hires, so its buttons are rebuilt
    /// whenever a gladiator is hired.
    /// </summary>
    void SubscribeBuildingEvents()
    {
        if (myBuilding != null && myBuilding.GetComponent<GladiatorResidence>())
        {
            CityManager.Instance.OnGladiatorHired += UpdateButtonResidence;
        }
    }

    /// <summary>
    /// Mirrors SubscribeBuildingEvents, and also checks that CityManager still exists, since this
    /// runs from OnDisable.
    /// </summary>
    void DeSubscribeBuildingEvents()
    {
        if (myBuilding != null && myBuilding.GetComponent<GladiatorResidence>() && CityManager.Instance != null)
        {
            CityManager.Instance.OnGladiatorHired -= UpdateButtonResidence;
        }
    }

    /// <summary>
    /// Detaches every handler attached in OnEnable plus the residence hire listener, so a hidden
    /// panel reacts to no clicks or task events.
    /// </summary>
    void OnDisable()
    {
        hireGladiatorButton.OnClickEvent -= OnHireTouch;
        placeStatueButton.OnClickEvent -= OnPlaceStatueButton;
        specialButton.OnClickEvent -= OnClickEventedSpecial;
        bar.OnTaskSwitch -= OnTaskSwitch;
        claimStatueButton.OnClickEvent -= ClaimStatueButton_OnClickEvent;
        replaceButton.OnClickEvent -= OnReplaceButton;

        leftButton.OnClickEvent -= OnLeftButtonClicked;
        rightButton.OnClickEvent -= OnRightButtonClicked;

        cancelButton.OnClickEvent -= OnClickEventCancel;
        upgradeButton.OnClickEvent -= OnClickEventedInfo;
        infoButton.OnClickEvent -= OnClickEventedInfo;

        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskAdded;
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
        }

        DeSubscribeBuildingEvents();
    }

    /// <summary>
    /// Entry point for showing the panel over a building. Order matters: activating the object
    /// first runs OnEnable, which attaches the bar's OnTaskSwitch handler before ConfigureButtons
    /// may call into it, and myBuilding must be set before Setlevel and ConfigureButtons read it.
    /// </summary>
    public void Open(Transform _building)
    {
        newBonusStatue.text = string.Empty;

        // Pushes GFFUIFloat.NextClick 0.25 seconds past the current unscaled time, which keeps
        // advancing even when Time.timeScale is changed.
        GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;
        gameObject.SetActive(true);

        myBuilding = _building.GetComponent<Building>();
        buildingName.text = RebornLocalization.Get(myBuilding.nameKey);

        buildingName.ArabicFix();

        Setlevel();
        DisableAllActiveIcons();
        ConfigureButtons(myBuilding);
       
        SubscribeBuildingEvents();

        // The top and bottom parts take their 3D offsets from the building before they are opened
        // on its transform.
        top.offset3D = myBuilding.selectedButtonsTopOffset;
        bottom.offset3D = myBuilding.selectedButtonsBottomOffset;

        top.Open(_building);
        bottom.Open(_building);
    }

    /// <summary>
    /// upgradeButton is re-enabled right after all icons are hidden, so it is already active the
    /// next time the panel opens. Deactivating the object last triggers OnDisable, which removes
    /// all handlers.
    /// </summary>
    public void Close()
    {
        GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;
        DisableAllActiveIcons();
        upgradeButton.gameObject.SetActive(true);
        bar.Close();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hire events pass the hired fighter, but it is ignored; the whole button set is rebuilt for
    /// the current building.
    /// </summary>
    void UpdateButtonResidence(CityFighter _gladiator)
    {
        ConfigureButtons(myBuilding);
    }

    /// <summary>
    /// Remove mode is replace mode with no new statue; a null m_newStatue makes ChangeStatueFocus
    /// show the claim button instead of replace and cancel, and m_onRemove runs after a confirmed
    /// claim.
    /// </summary>
    public void UpdateButtonForRemoveStatue(List<SculptorStatue> statuesInCity, Action onRemove)
    {
        m_onRemove = onRemove;
        UpdateButtonForReplaceStatue(statuesInCity, null);
    }

    /// <summary>
    /// Focus moves by 0, which re-clamps the kept m_statueIndex into the new list rather than
    /// resetting it: with an index of 4 and a list of 3 statues, Mathf.Repeat gives 1.
    /// </summary>
    public void UpdateButtonForReplaceStatue(List<SculptorStatue> statuesInCity,SculptorStatue newStatue)
    {
        m_newStatue = newStatue;
        m_statuesInCity = statuesInCity;
        ChangeStatueFocus(0);
    }

    /// <summary>
    /// Rebuilds every button from scratch for _building. Spectators get a reduced set; otherwise
    /// the active tasks of five types drive which upgrade, bar, special, statue and claim controls
    /// appear.
    /// </summary>
    public void ConfigureButtons(Building _building)
    {
        hqRequiredText.enabled = false; //Hide by defect.

        DisableAllActiveIcons();

        if (GameFSM.Instance.isSpectator)
        {
            ConfigureButtonsForSpectatorMode(_building);
            return;
        }

        // The bar container is shown for every non-spectator building, even if the bar is reset
        // below.
        barGO.SetActive(true);

        var upgrades = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_building, TaskTypes.UPGRADE);
        var healings = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_building, TaskTypes.HEALING);
        var trainings = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_building, TaskTypes.TRAINING);
        var levelUps = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_building, TaskTypes.LEVELING_UP);
        var statues = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(_building, TaskTypes.BUILDING_STATUE);

        // Upgrade or info is offered only with no upgrade running and, if healing or training is
        // running, only when the building allows actions while upgrading. Example: an Infirmary
        // with one healing task and canDoActionsWhileUpgrading false gets neither button.
        // Max-level buildings get info instead of upgrade, and showOnlyWindowButton suppresses
        // both.
        bool hasFighterTasks = healings.Count > 0 || trainings.Count > 0;

        if (upgrades.Count == 0 && (!hasFighterTasks || _building.canDoActionsWhileUpgrading))
        {
            if (_building.IsAtMaxLevel() && !_building.showOnlyWindowButton)
            {
                infoButton.gameObject.SetActive(true);
            }
            else if (!_building.showOnlyWindowButton)
            {
                upgradeButton.gameObject.SetActive(true);
            }
        }
        else
        {
            upgradeButton.gameObject.SetActive(false);
        }

        // Chooses which tasks the bar lists beside upgrades: healings for an Infirmary, trainings
        // for a training building or its level-ups when no training runs, upgrades alone
        // elsewhere, and an empty bar when nothing is running.
        if (_building.GetComponent<Infirmary>())
        {
            bar.InitBar(_building, upgrades, healings);
        }
        else if (_building.GetComponent<TrainingBuilding>())
        {
            if (trainings.Count > 0)
            {
                bar.InitBar(_building, upgrades, trainings);
            }
            else
            {
                bar.InitBar(_building, upgrades, levelUps);
            }
        }
        else if (upgrades.Count > 0)
        {
            bar.InitBar(_building, upgrades, null);
        }
        else
        {
            bar.Reset();
        }

        // Runs the switch handler once for the bar's initial selection, since the bar's own switch
        // event is not relied on here to set up the cancel and quick-complete buttons.
        if (bar.HasAnActiveTask())
        {
            OnTaskSwitch(bar.GetSelectedTask());
        }

        if (myBuilding == null)
        {
            return;
        }

        // The harvest icon shows the building's production only when it is not upgrading.
        if (upgrades.Count == 0)
        {
            IconHarvest.Setup(myBuilding.GetProduction());
        }

        specialButton.interactable = true;
        // A headquarters below the building's minHQLevelToUse disables the special button and
        // shows the localized required level in hqRequiredText.
        int hqLevel = CityManager.GetHqLevel();
        bool desbloqued = true;
        if (hqLevel < myBuilding.minHQLevelToUse)
        {
            desbloqued = false;
            specialButton.interactable = false;
            hqRequiredText.text = RebornLocalization.GetAndReplace("HQ_LEVEL_REQUIRED", "[VALUE]", myBuilding.minHQLevelToUse.ToString());
            hqRequiredText.enabled = true;
        }

        // The special button appears for special buildings with no upgrade, or with an upgrade
        // when actions are allowed during upgrades and the building is past level 0. The sprite is
        // set by a chain of component checks in which a later match replaces an earlier one.
        if (_building.isSpecial && (upgrades.Count == 0 || (upgrades.Count > 0 && _building.canDoActionsWhileUpgrading && _building.GetLevel() > 0)))
        {
            specialButton.gameObject.SetActive(true);
            if (_building.GetComponent<Armory>()) specialIcon.sprite = specialArmory;
            if (_building.GetComponent<Forge>()) specialIcon.sprite = specialForge;
            if (_building.GetComponent<Merchant>()) specialIcon.sprite = specialMerchant;
            if (_building.GetComponent<CustomizationBuilding>()) specialIcon.sprite = specialCustomization;
            if (_building.GetComponent<SeasonEventMerchant>()) specialIcon.sprite = specialSeasonMerchant;
            if (_building.GetComponent<SeasonEventSpin>()) specialIcon.sprite = specialSeasonMinigame;
            if (_building.GetComponent<Infirmary>()) specialIcon.sprite = specialInfirmary;

            if (_building.GetComponent<HeroResidence>())
            {
                specialIcon.sprite = specialHeroesResidence;
            }
            else if (_building.GetComponent<TrainingBuilding>())
            {
                // A training building's special button is usable only if at least one of the
                // city's gladiators has the same type as the building.
                specialButton.interactable = CityManager.Instance.GetAllGladiators().FindAll(x => x.Data.type == _building.GetComponent<TrainingBuilding>().type).Count > 0;
                specialIcon.sprite = specialTraining;
            }

            if (_building.GetComponent<ClanBuilding>())
            {
                // The clan building needs both the HQ requirement and a ready online manager.
                specialButton.interactable = desbloqued && GFFOnlineManager.Instance.IsReady();
                specialIcon.sprite = specialClanBuilding;
            }

            if (_building.GetComponent<Storehouse>()) specialIcon.sprite = specialStoreHouse;

            if (_building.GetComponent<Sculptor>())
            {
                // For a sculptor the place statue button is always shown but usable only with
                // statue tasks, and those tasks then replace whatever the bar was given above.
                bool hasStatuesAvaible = statues.Count > 0;
                specialIcon.sprite = specialSculptor;
                placeStatueButton.gameObject.SetActive(true);
                placeStatueButton.interactable = hasStatuesAvaible;

                if (hasStatuesAvaible)
                {
                    bar.InitBar(_building, upgrades, statues);
                }
            }
            else
            {
                placeStatueButton.gameObject.SetActive(false);
            }

            if (_building.GetComponent<Alchemist>()) specialIcon.sprite = specialAlchemist;

            if (_building.GetComponent<GladiatorResidence>())
            {
                // The residence's special button needs at least one fighter in the saved game
                // data; the hire button is shown regardless.
                specialButton.interactable = GameFSM.gameData.fighters != null && GameFSM.gameData.fighters.Count > 0;
                specialIcon.sprite = specialGladiatorHouse;
                hireGladiatorButton.gameObject.SetActive(true);
            }
            else
            {
                hireGladiatorButton.gameObject.SetActive(false);
            }
        }
        else
        {
            specialButton.gameObject.SetActive(false);
            hireGladiatorButton.gameObject.SetActive(false);
            placeStatueButton.gameObject.SetActive(false);
        }

        // Only a SculptorStatue that is not upgrading offers the claim button, with its sprite
        // picked from the statue's claim orb color and size.
        var statue = myBuilding as SculptorStatue;
        if (statue != null)
        {
            if (upgrades.Count == 0)
            {
                claimStatueButton.gameObject.SetActive(true);
                var orbs = statue.GetClaimOrbs();
                claimStatueSprite.sprite = OrbManager.Instance.GetSprite(orbs.orbColor, orbs.orbSize);
            }
            else
            {
                claimStatueButton.gameObject.SetActive(false);
            }
        }
        else
        {
            claimStatueButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Visiting another city: the bar is reset and info is shown, and a special button appears only
    /// for a residence, storehouse or armory whose matching viewing flag is set. Merchant-like and
    /// customization buildings hide both info and the bar container.
    /// </summary>
    public void ConfigureButtonsForSpectatorMode(Building _building)
    {
        DisableAllActiveIcons();
        bar.Reset();
        infoButton.gameObject.SetActive(true);

        if (_building.GetComponent<GladiatorResidence>() && VisitCityManager.instance.viewFighters)
        {
            specialIcon.sprite = specialGladiatorHouse;
            specialButton.gameObject.SetActive(true);
        }
        if (_building.GetComponent<Storehouse>() && VisitCityManager.instance.viewStorehouse)
        {
            specialIcon.sprite = specialStoreHouse;
            specialButton.gameObject.SetActive(true);
        }
        if (_building.GetComponent<Armory>() && VisitCityManager.instance.viewArmory)
        {
            specialIcon.sprite = specialArmory;
            specialButton.gameObject.SetActive(true);
        }

        if (_building.GetComponent<Merchant>())
        {
            infoButton.gameObject.SetActive(false);
            barGO.SetActive(false);
        }
        if (_building.GetComponent<SeasonEventMerchant>())
        {
            infoButton.gameObject.SetActive(false);
            barGO.SetActive(false);
        }
        if (_building.GetComponent<SeasonEventSpin>())
        {
            infoButton.gameObject.SetActive(false);
            barGO.SetActive(false);
        }
        if (_building.GetComponent<CustomizationBuilding>())
        {
            infoButton.gameObject.SetActive(false);
            barGO.SetActive(false);
        }

        // hireGladiatorButton is not covered by DisableAllActiveIcons, so it is hidden explicitly
        // here.
        hireGladiatorButton.gameObject.SetActive(false);
        claimStatueButton.gameObject.SetActive(false);
    }


    /// <summary>
    /// Shows info at max level or upgrade below it, and hides cancel.
    /// </summary>
    public void ActiveIconsWithIdleState(Building _building)
    {
        bool maxLevelForBuilding = _building.IsAtMaxLevel();

        infoButton.gameObject.SetActive(maxLevelForBuilding);

        upgradeButton.gameObject.SetActive(!maxLevelForBuilding);
        cancelButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the bar container and every action button, but not hireGladiatorButton or
    /// hqRequiredText, which ConfigureButtons handles itself.
    /// </summary>
    public void DisableAllActiveIcons()
    {
        barGO.SetActive(false);

        infoButton.gameObject.SetActive(false);
        cancelButton.gameObject.SetActive(false);
        hardCoinButton.gameObject.SetActive(false);
        upgradeButton.gameObject.SetActive(false);
        IconHarvest.gameObject.SetActive(false);
        specialButton.gameObject.SetActive(false);

        placeStatueButton.gameObject.SetActive(false);
        replaceButton.gameObject.SetActive(false);
        claimStatueButton.gameObject.SetActive(false);

        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
    }

    public Building GetBuilding()
    {
        return myBuilding;
    }

    /// <summary>
    /// Fills the label under the building name. Non-constructible buildings hide it, statues show
    /// their bonus through SetBonus, the exact ClanBuilding type (subclasses fail the type
    /// equality) can show an active orb donation, and everything else shows the plain level.
    /// </summary>
    private void Setlevel()
    {
        if (myBuilding.category != BuildingCategories.NO_CONSTRUIBLE)
        {
            if (myBuilding.category == BuildingCategories.SCULPTOR_STATUE)
            {
                var statue = myBuilding as SculptorStatue;
                SetBonus(myBuilding.GetLevel(), statue);
            }
            else if(myBuilding.GetType()==typeof(ClanBuilding))
            {
                //Check if it's bonus time

                ClanBuilding clanBuilding = myBuilding as ClanBuilding;

                // The first active donation's bonusId is compared with the id produced for each of
                // the four clan orb colors in order, and the first match selects that color's
                // title key. With no match the label falls back to the plain level.
                if(clanBuilding.IsSomeDonationActive())
                {
                    BonusData data = clanBuilding.GetFirstActiveDonation();
                    string key = null;

                    ClanBuilding.DonationsParameters bPremium = clanBuilding.SearchDonationParameters(ResourceTypes.CLAN_BLUE_ORB);
                    ClanBuilding.DonationsParameters pPremium = clanBuilding.SearchDonationParameters(ResourceTypes.CLAN_GREEN_ORB);
                    ClanBuilding.DonationsParameters yPremium = clanBuilding.SearchDonationParameters(ResourceTypes.CLAN_ORANGE_ORB);
                    ClanBuilding.DonationsParameters gPremium = clanBuilding.SearchDonationParameters(ResourceTypes.CLAN_PINK_ORB);

                    if (bPremium.GenerateFakeIdForBonusData()== data.bonusId)
                    {
                        key = "_ORBS_CLAN_TITLE_BLUE";
                    }
                    else if (pPremium.GenerateFakeIdForBonusData() == data.bonusId)
                    {
                        key = "_ORBS_CLAN_TITLE_GREEN";
                    }
                    else if (yPremium.GenerateFakeIdForBonusData() == data.bonusId)
                    {
                        key = "_ORBS_CLAN_TITLE_ORANGE";
                    }
                    else if (gPremium.GenerateFakeIdForBonusData() == data.bonusId)
                    {
                        key = "_ORBS_CLAN_TITLE_PINK";
                    }

                    if (!string.IsNullOrEmpty(key))
                    {
                        string title = RebornLocalization.Get(key);

                        // The title is passed into the CLAN_ORB_ACTIVE localization, and the label
                        // is tinted with the HUD's bonus color.
                        string value = RebornLocalization.Get("CLAN_ORB_ACTIVE", title);
                        buildingLevel.gameObject.SetActive(true);
                        buildingLevel.color = CityHud.Instance.bonusTextColor;
                        buildingLevel.text = value;
                        buildingLevel.ArabicFix();
                    }
                    else
                    {
                        SetDefaultLevel(myBuilding.GetLevel());
                    }
                }
                else
                {
                    SetDefaultLevel(myBuilding.GetLevel());
                }
            }
            else
            {
                SetDefaultLevel(myBuilding.GetLevel());
            }
        }
        else
        {
            buildingLevel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Level 0 hides the label. A fighter stat statue shows the stat name and its bonus as a
    /// rounded percent, so a bonus value of 0.15 gives 15; a missing random stat leaves the label
    /// active but empty. Other bonus types show the statue's description key with "LONG" replaced
    /// by "SHORT".
    /// </summary>
    private void SetBonus(int lvl, SculptorStatue statue)
    {
        if (statue == null)
        {
            return;
        }

        if (lvl > 0 && statue.bonusType == BonusTypes.FIGHTER_STATS)
        {
            buildingLevel.gameObject.SetActive(true);
            var stat = statue.GetStatueRandomProperty();
            if (!string.IsNullOrEmpty(stat))
            {
                var stats = FighterStatSO.LoadStat(stat);
                string fighterText = RebornLocalization.Get("STAT_" + stats.statType);
                string value = RebornLocalization.Get("_BONUS", Mathf.RoundToInt(statue.GetBonusValue() * 100).ToString());
                buildingLevel.text = string.Format("{0} {1}", fighterText, value);
                buildingLevel.ArabicFix();
                buildingLevel.color = CityHud.Instance.bonusTextColor;
            }
            else
            {
                buildingLevel.text = string.Empty;
            }
        }
        else if (lvl > 0 && statue.bonusType != BonusTypes.FIGHTER_STATS)
        {
            buildingLevel.color = CityHud.Instance.bonusTextColor;
            buildingLevel.gameObject.SetActive(true);
            buildingLevel.text = RebornLocalization.Get(statue.descriptionKey.Replace("LONG", "SHORT"));
            buildingLevel.ArabicFix();
        }
        else
        {
            buildingLevel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The text is set even at level 0, but the label is then hidden.
    /// </summary>
    private void SetDefaultLevel(int _level)
    {
        buildingLevel.color = Color.white;
        buildingLevel.gameObject.SetActive(_level > 0);
        buildingLevel.text = RebornLocalization.Get(levelKey) + " " + _level;
        buildingLevel.ArabicFix();
    }

    public void OnClickEventedInfo(GameObject _source)
    {
        CityHud.Instance.OpenSelectedBuildingWindow(myBuilding);
    }

    void OnHireTouch(GameObject _source)
    {
        CityHud.Instance.OpenHireGladiator(myBuilding);
    }

    void OnPlaceStatueButton(GameObject _source)
    {
        CityHud.Instance.OpenDeployStatueWindow(myBuilding, null);
    }

    public void OnClickEventedSpecial(GameObject _source)
    {
        CityHud.Instance.OpenSpecialBuildingWindow(myBuilding, null, "Building");
    }

    /// <summary>
    /// Three cancel paths. In statue replace or remove mode it asks to reclaim, using the selected
    /// building as the statue if none was given, and on confirm adds an extra orb claim, closes,
    /// clears statue mode and runs m_onRemove. A statue under construction shows its orb cost
    /// before cancelling, and any other task gets a plain yes or no prompt; both of those end in
    /// CancelTask.
    /// </summary>
    public void OnClickEventCancel(GameObject _source)
    {
        if (m_statuesInCity != null && m_statuesInCity.Count > 0)
        {
            if (m_newStatue == null)
            {
                var statue = myBuilding as SculptorStatue;

                m_newStatue = statue != null ? statue : m_newStatue;
            }

            CityHud.Instance.claimStatueWindow.SetClaimOrbs(m_newStatue);
            CityHud.Instance.claimStatueWindow.Open((bool yes) =>
            {
                if (yes)
                {
                    m_newStatue.AddExtraOrbClaim();
                    Close();
                    m_newStatue = null;
                    m_statuesInCity = null;
                    GameFSM.tutorialHelper.RestoreButtons();
                    if (m_onRemove != null)
                    {
                        m_onRemove();
                    }
                }

            }, "RECLAIM_SCULPTOR_STATUE_TITLE", "RECLAIM_SCULPTOR_STATUE_DESCRIPTION", true);
        }
        else if (myBuilding.category == BuildingCategories.SCULPTOR_STATUE)
        {
            var statue = myBuilding as SculptorStatue;
            CityHud.Instance.claimStatueWindow.SetClaimOrbs(statue.statueTaskProperty.orbCost);
            CityHud.Instance.claimStatueWindow.Open(CancelTask,"ARE_YOU_SURE", "RECLAIM_SCULPTOR_STATUE_DESCRIPTION", true);
        }
        else
        {
            CityHud.Instance.yesNoWindow.Open(CancelTask, "ARE_YOU_SURE", "CANCEL_TASK_RECOVER_ALL", true);
        }
    }

    /// <summary>
    /// Null tasks are ignored. For an upgrade the cancel button appears only while the target is
    /// still at level 0, and a target that is not a Building returns before the quick-complete
    /// button is set up.
    /// </summary>
    void OnTaskSwitch(Task<TaskTypes> _task)
    {
        if (_task == null)
        {
            return;
        }

        if (bar.HasAnActiveTask())
        {
            hardCoinButton.gameObject.SetActive(true);

            if (_task.type == TaskTypes.UPGRADE)
            {
                Building building = _task.GetTarget() as Building;
                if (building == null)
                {
                    return;
                }

                if (building.GetLevel() == 0)
                {
                    cancelButton.gameObject.SetActive(true);
                }
            }

            int freeButtontime = _task.GetRemainingSeconds();

            // When the remote free button setting is on and the task's total length is within the
            // configured threshold, quick-complete is initialized with a cost of 0; otherwise it
            // is priced from the remaining seconds.
            if (RemoteSettingsController.Instance.LiveSettings.FreeButton && _task.lengthInSeconds <= RemoteSettingsController.Instance.SecondsForFreeButtonToAppear)
            {
                hardCoinButton.Initialize(myBuilding.nameKey, "Building Selected Quick Complete", UpgradeBuildingInmediately, 0);
            }
            else
            {
                hardCoinButton.Initialize(freeButtontime, myBuilding.nameKey, "Building Selected Quick Complete", UpgradeBuildingInmediately);
            }
        }
    }

    /// <summary>
    /// Acts only on a confirmed prompt with a selected task. Cancelling an upgrade on a level 0
    /// building closes the panel instead of rebuilding its buttons.
    /// </summary>
    void CancelTask(bool _toggle)
    {
        if (!_toggle)
        {
            return;
        }

        Task<TaskTypes> active = bar.GetSelectedTask();

        if (active == null)
        {
            return;
        }

        active.ChangeStatus(Status.CANCELLED, true);

        if (active.type == TaskTypes.UPGRADE)
        {
            if (myBuilding.GetLevel() == 0)
            {
                Close();
                return;
            }
        }

        DisableAllActiveIcons();
        ConfigureButtons(myBuilding);
    }

    /// <summary>
    /// Only tasks whose source is this building and whose type is upgrade, healing, training or
    /// level-up rebuild the buttons; statue tasks do not.
    /// </summary>
    void HandleOnTaskAdded(Task<TaskTypes> _task)
    {
        if (_task.GetSource() == myBuilding)
        {
            if (_task.type == TaskTypes.UPGRADE || _task.type == TaskTypes.HEALING || _task.type == TaskTypes.TRAINING || _task.type == TaskTypes.LEVELING_UP)
            {
                DisableAllActiveIcons();
                ConfigureButtons(myBuilding);
            }
        }
    }

    /// <summary>
    /// Any completed task, from any building, rebuilds the buttons and the level label for the
    /// current building.
    /// </summary>
    void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        DisableAllActiveIcons();
        ConfigureButtons(myBuilding);
        Setlevel();
    }

    /// <summary>
    /// Callback of the quick-complete button. It always sends a FinishNow tracking event labelled
    /// by task type, with null labels for types not listed. Only when _paid is true does it record
    /// the hard coin spend, mark the task quick completed and rebuild the buttons.
    /// </summary>
    public void UpgradeBuildingInmediately(bool _paid)
    {
        Task<TaskTypes> activeTask = bar.GetSelectedTask();

        string _taskID = null;
        string _type = null;
        string _amount = null;

        switch (activeTask.type)
        {
            case TaskTypes.UPGRADE:
                if (activeTask.GetTarget() == null)
                {
                    return;
                }
                _taskID = (activeTask.GetTarget() as Building).GetOriginalPrefabName();
                _type = "Building";
                break;
            case TaskTypes.HEALING:
                _taskID = "Infirmary";
                _type = "Fighter";
                break;
            case TaskTypes.LEVELING_UP:
                _taskID = "LevelUp";
                _type = "Fighter";
                break;
            case TaskTypes.TRAINING:
                _taskID = "Training";
                _type = "Fighter";
                break;
        }

        EventTracker.Instance.UIInteraction("FinishNow", _taskID, _type);

        if (_paid)
        {
            _amount = string.Empty;
            if (activeTask.GetTarget() == null)
            {
                return;
            }

            // Upgrades are tracked by the target's id, other tasks by their type name.
            if (activeTask.type == TaskTypes.UPGRADE)
            {
                _amount = bar.GetSelectedTask().GetTarget().GetId();
            }
            else
            {
                _amount = bar.GetSelectedTask().type.ToString();
            }

            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, hardCoinButton.TotalHardCost, EventTracker.ResourcesEventsTypes.SpeedUp,_amount);

            activeTask.ChangeStatus(Status.QUICK_COMPLETED, true);
            DisableAllActiveIcons();
            ConfigureButtons(myBuilding);
        }
    }

    /// <summary>
    /// On confirmation the selected statue is claimed and statue mode state is cleared, then
    /// m_onRemove runs if set; the panel itself is not closed here.
    /// </summary>
    private void ClaimStatueButton_OnClickEvent(GameObject _source)
    {
        SculptorStatue statue = myBuilding as SculptorStatue;
        CityHud.Instance.claimStatueWindow.SetClaimOrbs(statue);
        CityHud.Instance.claimStatueWindow.Open((_yes) => 
        {
            if (_yes)
            {
                statue.ClaimStatue();
                m_newStatue = null;
                m_statuesInCity = null;
                GameFSM.tutorialHelper.RestoreButtons();
                if (m_onRemove != null)
                {
                    m_onRemove();
                }
            }
        }, "RECLAIM_SCULPTOR_STATUE_TITLE", "RECLAIM_SCULPTOR_STATUE_DESCRIPTION", true);
    }

    void OnRightButtonClicked(GameObject _source)
    {
        ChangeStatueFocus(1);
    }

    void OnLeftButtonClicked(GameObject _source)
    {
        ChangeStatueFocus(-1);
    }

    /// <summary>
    /// Ignored outside statue mode. The tutorial helper blocks every button except the five statue
    /// controls, the index wraps with Mathf.Repeat (from 0, left with 3 statues gives 2, and right
    /// from 2 gives 0), and the camera moves to the statue before it is selected manually.
    /// </summary>
    void ChangeStatueFocus(int direction)
    {
        if (m_statuesInCity != null && m_statuesInCity.Count > 0)
        {
            GameFSM.tutorialHelper.BlockAllButtons(new RebornButton[] { leftButton, rightButton, replaceButton, cancelButton, claimStatueButton });
            GameFSM.tutorialHelper.Block3DButtons(new RebornButton[] { });
            m_statueIndex = (int)(Mathf.Repeat(m_statueIndex + direction, m_statuesInCity.Count));
            CityManager.Instance.UnselectBuilding();
            CameraBehaviour.Instance.GoTo(m_statuesInCity[m_statueIndex].transform.position, 0.5f, true, 0.5F);
            CityManager.Instance.SelectBuildingManually(m_statuesInCity[m_statueIndex]);
            DisableAllActiveIcons(); //Need hide buttons for rest time

            // With a new statue the choice is replace or cancel; without one only claim is
            // offered, and the arrows always stay visible.
            if (m_newStatue != null)
            {
                replaceButton.gameObject.SetActive(true);
                cancelButton.gameObject.SetActive(true);
            }
            else
            {
                claimStatueButton.gameObject.SetActive(true);
            }
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
            // The preview for the new statue comes from cached bonus data; no data, or no random
            // stat, leaves the preview empty.
            var bonus = GameFSM.gameData.GetCacheBonusData();

            if (bonus == null) { newBonusStatue.text = string.Empty; return; }

            string randomProperty = bonus.randomProperty;
            if (!string.IsNullOrEmpty(randomProperty))
            {
                var stats = FighterStatSO.LoadStat(randomProperty);
                string fighterText = RebornLocalization.Get("STAT_" + stats.statType);
                string value = RebornLocalization.Get("_BONUS", Mathf.RoundToInt(m_newStatue.GetBonusValue(bonus) * 100).ToString());
                newBonusStatue.text = string.Format("{0} {1}", fighterText, value);
                newBonusStatue.color = Color.green;
            }
            else
            {
                newBonusStatue.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Claims the statue now selected and places the new statue as a temporary building in its
    /// place, then ends statue mode by restoring tutorial buttons and clearing the list and new
    /// statue.
    /// </summary>
    void OnReplaceButton(GameObject _source)
    {
        DisableAllActiveIcons();

        SculptorStatue statueInGame = myBuilding as SculptorStatue;
        if (statueInGame != null)
        {
            statueInGame.ClaimStatue();
            CityManager.Instance.PlaceTempBuilding(m_newStatue);
        }

        if (m_statuesInCity != null && m_statuesInCity.Count > 0)
        {
            GameFSM.tutorialHelper.RestoreButtons();
            m_newStatue = null;
            m_statuesInCity = null;
        }
    }
}
