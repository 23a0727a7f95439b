/*
 * Drives a fighter's level-up and promotion panel inside a parent fighter window. `Open` stores
 * the fighter and flags, then fills the panel through `OpenToLevelUp`: current and next-level
 * stats, power, unlocks, rank slider, and the training buttons chosen by `UpdateTrainingStatus`.
 * `ReOpen` renders the fighter model, and its render callback then either opens skill selection
 * for pending skills or plays `PromoteAnimation`. The tween's completion re-enables closing,
 * handles skill choice or tracking, and may reopen the panel when another level or promotion is
 * available. Hero fighters must pay statue packages before the level-up button appears. `Close`
 * unsubscribes and destroys every cloned row.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterPromoteView : MonoBehaviour
{
    /// <summary>
    /// Must run before `Open`, because `Open` and `PromoteAnimation` use `parent`. The text's
    /// starting position is saved so the animation's completion can move the level-up text back
    /// after sliding it up.
    /// </summary>
    public void Setup(FighterWindow _parent)
    {
        originalLevelUpTextPosition = levelUptext.transform.localPosition;
        levelUpDarkBackground.gameObject.SetActive(false);
        parent = _parent;
    }

    private void OnEnable()
    {
        // These subscriptions last only while the view is enabled, and `OnDisable` removes them.
        // Removing a new delegate works because delegates with the same target and method compare
        // equal. The task manager is checked for null because it may not exist yet.
        continueButton.OnClickEvent += new RebornButton.SourceDelegate(ContinueButton_OnClickEvent);

        if (Reborn.TaskManaging.TaskManager<TaskTypes>.Instance != null)
        {
            Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnManualTask += new Reborn.TaskManaging.TaskManager<TaskTypes>.TaskEventHandler(HandleOnManualTask);
        }
    }

    private void OnDisable()
    {
        continueButton.OnClickEvent -= new RebornButton.SourceDelegate(ContinueButton_OnClickEvent);

        if (Reborn.TaskManaging.TaskManager<TaskTypes>.Instance != null)
        {
            Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnManualTask -= new Reborn.TaskManaging.TaskManager<TaskTypes>.TaskEventHandler(HandleOnManualTask);
        }
    }

    /// <summary>
    /// `_levelUpAnimation` means the fighter has already gained the level and the panel should
    /// animate from the old values. `_newFighter` shows a freshly obtained fighter without power or
    /// unlocks. Closing stays disabled in either mode until the animation's completion turns it
    /// back on.
    /// </summary>
    public void Open(CityFighter _fighter, bool _levelUpAnimation, TrainingBuilding _trainingBuilding = null, bool _newFighter = false, string _fromWhere = "")
    {
        gameObject.SetActive(true);
        levelUpDarkBackground.gameObject.SetActive(false);
        continueButton.gameObject.SetActive(false);
        levelUptext.gameObject.SetActive(false);
        parent.closeButton.interactable = !_levelUpAnimation && !_newFighter;

        // Cleared here, then set as an out value of `GenerateRandomSetOfSkillsToSelect`;
        // `SkillSelected` passes its negation to `AddNewSkill`.
        active = false;

        Sprite fighterClassIcon = FighterManager.Instance.GetClassSprite(_fighter.Data.type);
        fighterClassImg.sprite = fighterClassIcon;

        if (_newFighter)
        {
            //we hide the power group panel
            powerGroup.gameObject.SetActive(false);
            unlocksParent.gameObject.SetActive(false);
        }
        else
        {
            powerGroup.gameObject.SetActive(true);
        }

        trainingBuilding = _trainingBuilding;

        levelUpAnimation = _levelUpAnimation;
        newFighter = _newFighter;
        fighter = _fighter;

        // Only existing fighters listen for new tasks, so a leveling task started from this panel
        // refreshes the buttons. `Close` removes the handler.
        if (!_newFighter)
        {
            Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnTaskAdded += new Reborn.TaskManaging.TaskManager<TaskTypes>.TaskEventHandler(HandleOnTaskAdded);
        }

        heroPackageBar.gameObject.SetActive(false);
        heroesPackagesButton.gameObject.SetActive(false);
        skillSelectionView = CityHud.Instance.skillSelectionWindow;
        skillAlreadySelected = false;

        string fighterName;

        // Hero names are localization keys, while other fighters keep the name the player gave
        // them.
        if (_fighter.Data.type != FighterTypes.HERO)
        {
            fighterName = _fighter.Data.name;
        }
        else
        {
            fighterName = RebornLocalization.Get(_fighter.Data.name);
        }

        fighterNameTxt.text = fighterName;

        fighterNameTxt.ArabicFix();

        SetRangeSlider();

        OpenToLevelUp(levelUpAnimation);
    }

    /// <summary>
    /// When animating, the fighter has already leveled, so all three values are lowered by one to
    /// show the state before the level-up.
    /// </summary>
    private void OpenToLevelUp(bool _levelUpAnimtion)
    {
        FighterStats fighterStats = fighter.GladiatorStats;

        int fighterMetaLevel = fighter.Data.GetMetaLevel(false);
        int relativeFighterLevel = fighter.Data.GetRelativeLevel(false);
        int fighterRank = fighter.Data.GetCurrentRank(false);

        if (_levelUpAnimtion)
        {
            fighterMetaLevel--;
            relativeFighterLevel--;
            fighterRank--;
        }

        // Example: after a plain level-up the decremented pair does not allow promotion, so the
        // rank goes back up and only the level number changes. When promotion applies, the lowered
        // rank is kept, and the header shows rank N becoming N+1.
        isPromotion = FighterManager.Instance.CanPromote(fighterRank, fighterMetaLevel);

        if (!isPromotion)
        {
            if (_levelUpAnimtion)
            {
                fighterRank++;
            }
        }

        UpdateTrainingStatus(_levelUpAnimtion);

        if (!newFighter)
        {
            // Unlocks are listed for the level after the shown one; `SetUnlocks` hides the list
            // when animating.
            SetUnlocks(fighterMetaLevel + 1, _levelUpAnimtion);
        }


        FighterManager.GladiatorClass fighterClass = FighterManager.Instance.GetFighterClass(fighter.Data.type);
        if (fighterClass != null)
        {
            if (fighter.Data.type != FighterTypes.HERO)
            {
                FighterManager.CharacterInfo info = fighterClass.GetCharacterInfo(fighter.Data.visualPrefab);

                if (info != null)
                {
                    fighterDescriptionTxt.text = RebornLocalization.Get(info.descriptionKey);
                    fighterDescriptionTxt.ArabicFix();
                }
            }
            else
            {
                fighterDescriptionTxt.text = RebornLocalization.Get(FighterManager.Instance.heroesUnlocks.GetHeroByName(fighter.Data.name).desc_key);
                fighterDescriptionTxt.ArabicFix();
            }
        }

        if (isPromotion)
        {
            SetLevelAndNextLevel(true, fighterRank);
        }
        else
        { 
            SetLevelAndNextLevel(false, relativeFighterLevel);
        }

        rank.text = (fighterRank + 1).ToString();

        bool isColoredRow = true;

        defaultStatRow.gameObject.SetActive(true);

        // The next-level preview is a clone initialized at meta level + 1, so the fighter's own
        // stats stay unchanged.
        FighterStats nextFighterStats = fighterStats.Clone();
        Dictionary<StatType, float> globalStats = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(nextFighterStats);

        FighterManager.Instance.InitializeFighterStats(nextFighterStats, fighter.Data, fighterMetaLevel + 1, globalStats);

        StatType[] statsToShow = this.statsToShow;
        List<PromoteStatRow> rowList = this.rowList;
        // Rows are created in the same order as `statsToShow`. `PromoteAnimation` relies on this
        // when it pairs `rowList[i]` with `statsToShow[i]`.
        for (int i = 0; i < statsToShow.Length; i++)
        {
            StatType statType = statsToShow[i];
            Sprite icon = fighterStats.GetStat(statType).Stat.sprite;
            FighterStats.StatEntry entry = fighterStats.GetStat(statType);
            int value = entry.GetTotalIntValue();
            int nextValue = nextFighterStats.GetStat(statType).GetTotalIntValue();
            PromoteStatRow row = Instantiate(defaultStatRow);
            row.gameObject.name = statType.ToString();
            row.transform.SetParent(defaultStatRow.transform.parent, false);
            // Flipped before each use, so the first row is uncolored and the rows alternate after
            // that.
            isColoredRow = !isColoredRow;
            row.Initialize(icon, statType.ToString(), value, nextValue, isColoredRow);
            rowList.Add(row);
        }

        defaultStatRow.gameObject.SetActive(false);

        // Both power values are computed on fresh clones at the shown level and the next one. They
        // share one global bonus dictionary, so only the level differs between them.
        FighterStats fighterStatPower = fighterStats.Clone();
        FighterStats nextFighterStatPower = fighterStats.Clone();

        Dictionary<StatType, float> cardsGlobalStats1 = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(fighterStatPower);

        FighterManager.Instance.InitializeFighterStats(fighterStatPower, fighter.Data, fighterMetaLevel, cardsGlobalStats1);
        FighterManager.Instance.InitializeFighterStats(nextFighterStatPower, fighter.Data, fighterMetaLevel + 1, cardsGlobalStats1);

        power1.text = fighterStatPower.GetPower(false).ToString();
        power2.text = nextFighterStatPower.GetPower(false).ToString();
    }

    private void ShowGladiator()
    {
        // Clears any previous render before a new one is requested. Everything below runs in the
        // callback once the model and its texture are ready.
        fighterImg.Remove(true);
        parent.InstantiateAndRenderFighter(fighter.Data, fighterImg.transform as RectTransform,
            (GameObject go, Texture tex) =>
            {
                fighterImg.gameObject.SetActive(true);
                go.GetComponent<OrbitalObject>().Btn = fighterImg.GetComponent<DragButton>();
                fighterImg.SetTexture(tex);

                // Pending skills take priority: the selection window opens and the promote
                // animation is skipped for this render.
                if (GameFSM.gameData.FighterHasPendingSkills(fighter.Data.id))
                {
                    SkillScriptableObject[] skillsToSelect;
                    int skillsLevel;
                    bool openSkillsWindow = FighterManager.Instance.GenerateRandomSetOfSkillsToSelect(fighter.Data, true, out skillsToSelect, out skillsLevel, out active);

                    if (openSkillsWindow)
                    {
                        OpenSkillSelectionWindow(skillsToSelect, skillsLevel);
                    }

                    return;
                }

                if (levelUpAnimation || newFighter)
                {
                    PromoteAnimation(newFighter);
                }
            });
    }

    /// <summary>
    /// Starts the leveling action on the training building, passing the same action id that
    /// `UpdateTrainingStatus` checks with `CanDoAction`.
    /// </summary>
    private void TrainingPaid(bool _paid)
    {
        EventTracker.Instance.UIInteraction("StartAction", "LevelUp", "Fighter");
        trainingBuilding.DoAction(fighter, "PROMOTE_WINDOW");
    }

    private void HardButtonPaid(bool _paid)
    {
        EventTracker.Instance.UIInteraction("FinishNow", "LevelUp", "Fighter");

        // Only a confirmed payment with a running task quick-completes it. The spent hard currency
        // is logged first, using the button's total cost.
        if (_paid && trainingToLevelUpTask != null)
        {
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD, buyHardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.ITEM_BOUGHT, TaskTypes.LEVELING_UP.ToString());
            trainingToLevelUpTask.ChangeStatus(Reborn.TaskManaging.Status.QUICK_COMPLETED);
        }
    }

    private void HandleOnTaskAdded(Reborn.TaskManaging.Task<TaskTypes> _task)
    {
        // Only leveling tasks for this fighter refresh the panel. The refresh passes `false` for
        // the animation flag, so the level button may reappear.
        if (_task.GetTarget() == fighter && _task.type == TaskTypes.LEVELING_UP)
        {
            UpdateTrainingStatus(false);
        }
    }

    private void HandleOnManualTask(Reborn.TaskManaging.Task<TaskTypes> _task)
    {
        if (_task.GetTarget() == fighter && _task.type == TaskTypes.LEVELING_UP)
        {
            // Manual tasks for this fighter's leveling are completed at once while this view is
            // enabled, by the evaluation that raised this event.
            _task.ChangeStatus(Reborn.TaskManaging.Status.COMPLETED, false);
        }
    }

    private void SkillSelectionView_OnClose()
    {
        // Unsubscribes itself first so the handler runs once per skill window. It then reopens the
        // panel, without animation, if the fighter can still level up or promote.
        skillSelectionView.OnClose -= new GFFWindow.OnCloseHandler(SkillSelectionView_OnClose);

        if (fighter.Data.CanLevelUp() || fighter.Data.CanPromote())
        {
            CityHud.Instance.OpenPromoteFighter(fighter, false, trainingBuilding);
        }
    }

    /// <summary>
    /// Runs after the new-fighter naming step that the animation triggers. Closing is allowed again
    /// and the handler removes itself.
    /// </summary>
    private void HandleOnWriteNameEnd(string _newName)
    {
        fighter.Data.SetFighterName(_newName);

        parent.closeButton.interactable = true;
        parent.ToggleCloseIfBackgroundClicked(parent.closeButton.interactable);
        CityHud.Instance.writeNameWindow.OnWriteNameEnd -= new WriteTextWindow.WriteNameEndHandler(HandleOnWriteNameEnd);
    }

    private void ContinueButton_OnClickEvent(GameObject _source)
    {
        parent.Close();
    }

    /// <summary>
    /// When animating, the list is hidden and the existing clones are left untouched. Otherwise
    /// earlier clones are destroyed and the list is rebuilt for `_level`.
    /// </summary>
    private void SetUnlocks(int _level, bool _levelUpAnimation)
    {
        if (_levelUpAnimation)
        {
            unlocksParent.SetActive(false);
            return;
        }

        foreach (PromoteUnlockInfo unlockInfo in unlocksList)
        {
            Destroy(unlockInfo.gameObject);
        }

        unlocksList.Clear();

        FighterManager.UnlockInfo.UnlockEntry[] unlocks = FighterManager.Instance.GetUnlocks(fighter.Data.initialRank, _level, fighter.Data.type == FighterTypes.HERO);

        if (unlocks.Length == 0)
        {
            unlocksParent.SetActive(false);
        }
        else
        {
            unlocksParent.SetActive(true);
        }

        // The template is turned on only while it is being cloned, so the copies start active, and
        // then it is hidden again. The same template pattern is used for the stat rows.
        defaultUnlockInfo.gameObject.SetActive(true);

        foreach (var item in unlocks)
        {
            PromoteUnlockInfo newUnlockInfo = Instantiate(defaultUnlockInfo);
            newUnlockInfo.transform.SetParent(defaultUnlockInfo.transform.parent, false);
            newUnlockInfo.transform.localPosition = Vector3.zero;
            newUnlockInfo.transform.localScale = Vector3.one;
            newUnlockInfo.Initialize(fighter.Data, item);
            unlocksList.Add(newUnlockInfo);
        }

        defaultUnlockInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing unless the slider group and all four text and slider references are assigned.
    /// </summary>
    protected void SetRangeSlider()
    {
        if (SliderGroup != null)
        {
            if (NextRangeText != null && PrevRangeText != null && RangeSlider != null && NextRangeSlider != null)
            {
                // At rank 5 the slider and both rank labels are hidden, since no next rank is
                // shown.
                if (fighter.Data.GetCurrentRank(true) == 5)
                {
                    SliderGroup.SetActive(false);

                    NextRangeText.gameObject.SetActive(false);
                    PrevRangeText.gameObject.SetActive(false);
                }
                else
                {
                    PrevRangeText.text = RebornLocalization.Get("_RANK") + (fighter.Data.GetCurrentRank(true));
                    PrevRangeText.ArabicFix();

                    NextRangeText.text = RebornLocalization.Get("_RANK") + (fighter.Data.GetCurrentRank(true) + 1);
                    NextRangeText.ArabicFix();

                    // The next-rank slider is always one step ahead of the current relative level.
                    // Example: level 3 sets the sliders to 3 and 4.
                    int level = fighter.Data.GetRelativeLevel(false);
                    RangeSlider.value = level;
                    NextRangeSlider.value = RangeSlider.value + 1;
                }
            }
        }
    }

    /// <summary>
    /// Used to draw the fighter model after `Open`; it is also the point where a pending animation
    /// or skill choice starts.
    /// </summary>
    public void ReOpen()
    {
        ShowGladiator();
    }

    /// <summary>
    /// Undoes the subscriptions that `Open` and the new-fighter naming made, and destroys the
    /// stat-row and unlock clones. The lists are cleared so the next `Open` starts with empty
    /// lists.
    /// </summary>
    public void Close()
    {

        if (Reborn.TaskManaging.TaskManager<TaskTypes>.Instance != null)
        {
            Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.OnTaskAdded -= new Reborn.TaskManaging.TaskManager<TaskTypes>.TaskEventHandler(HandleOnTaskAdded);
        }

        CityHud.Instance.writeNameWindow.OnWriteNameEnd -= new WriteTextWindow.WriteNameEndHandler(HandleOnWriteNameEnd);

        foreach (PromoteStatRow statRow in rowList)
        {
            Destroy(statRow.gameObject);
        }

        rowList.Clear();

        foreach (PromoteUnlockInfo unlockInfo in unlocksList)
        {
            Destroy(unlockInfo.gameObject);
        }

        unlocksList.Clear();

        gameObject.SetActive(false);

    }

    private void PromoteAnimation(bool _newFighterMode = false)
    {
        SkillScriptableObject[] skills;
        int skillsLevel;
        // Skills are generated before the animation, and the window is opened only in the
        // completion callback. The `false` argument here differs from the `true` used by
        // `ShowGladiator` for pending skills.
        bool openSkillsWindow = FighterManager.Instance.GenerateRandomSetOfSkillsToSelect(fighter.Data, false, out skills, out skillsLevel, out active);

        levelUpDarkBackground.gameObject.SetActive(true);

        Transform fighterTransform = parent.FighterGO.transform;

        // The particles are parented to the rendered fighter and moved to its layer so the render
        // camera shows them; the completion callback destroys them.
        ParticleSystem levelUpParticles = Instantiate(levelUpParticlesPrefab);
        levelUpParticles.transform.SetParent(fighterTransform, false);
        levelUpParticles.transform.localPosition = new Vector3(0f, 0.15f, 0f);
        levelUpParticles.transform.MoveToLayer(fighterTransform.gameObject.layer);

        SoundManager.Instance.Play2DSound(levelUpClip, SoundManager.SoundMangerAudiomixers.BUILDINGS);
        SoundManager.Instance.Play2DSound(levelUpParticlesClip, SoundManager.SoundMangerAudiomixers.PARTICLES);

        Tweener levelUpDarkBackgroundFade;

        // Timeline: 0.25 s wait, 0.35 s fade of the dark background to 0.8 alpha, then a 0.2 s
        // wait. The fighter's `LevelUpAnimation` callback fires at 0.8 s.
        Sequence promoteAnimation = DOTween.Sequence();
        promoteAnimation.AppendInterval(0.25f);

        float timeToColor = 0.35f;
        levelUpDarkBackgroundFade = DOTween.ToAlpha(() => levelUpDarkBackground.material.GetColor("_Color"), x => levelUpDarkBackground.material.SetColor("_Color", x), 0.8f, timeToColor);

        promoteAnimation.Append(levelUpDarkBackgroundFade);

        promoteAnimation.AppendInterval(0.2f);

        promoteAnimation.AppendCallback(() => fighterTransform.GetComponent<CityFighter>().LevelUpAnimation());

        if (!_newFighterMode)
        {
            float yOffset = 0.6f;
            // Joined to the callback, so the text moves 260 units up from 0.8 s to 1.4 s and is
            // turned on when that move starts.
            promoteAnimation.Join(levelUptext.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 260f), yOffset).SetRelative().OnStart(() => levelUptext.gameObject.SetActive(true)));
            // The sequence then lasts 1.4 s, so this starts at 0.8 s. With `From`, the alpha goes
            // from 0 up to the text's own alpha and, as a two-loop yoyo of 0.3 s each, back down
            // by 1.4 s.
            promoteAnimation.Insert(promoteAnimation.Duration(true) - yOffset,
                DOTween.ToAlpha(() => levelUptext.color, x => levelUptext.color = x, 0, yOffset / 2).SetLoops(2, LoopType.Yoyo).From());
        }

        // The background fades back to 0 alpha over 0.8 s after the text effect.
        promoteAnimation.Append(DOTween.ToAlpha(() => levelUpDarkBackground.material.GetColor("_Color"), x => levelUpDarkBackground.material.SetColor("_Color", x), 0, 0.8f));

        int metaLevel = fighter.Data.GetMetaLevel(false);

        if (!_newFighterMode)
        {
            //update stats
            FighterStats fighterStats = fighter.GladiatorStats;

            FighterStats lastLevelStats = fighterStats.Clone();

            Dictionary<StatType, float> cardsGlobalStats = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(lastLevelStats);

            // The fighter already holds the new level, so a clone at meta level - 1 supplies the
            // "before" values. Each row then counts from the old value to the current one, one row
            // after another.
            FighterManager.Instance.InitializeFighterStats(lastLevelStats, fighter.Data, metaLevel - 1, cardsGlobalStats);

            for (int i = 0; i < rowList.Count; i++)
            {
                PromoteStatRow statRow = rowList[i];
                StatType statType = statsToShow[i];
                FighterStats.StatEntry oldEntry = fighterStats.GetStat(statType);

                int previousLevelValue = lastLevelStats.GetStat(statType).GetTotalIntValue();
                int currentLevelValue = oldEntry.GetTotalIntValue();

                promoteAnimation.Append(statRow.RowAnimation(previousLevelValue, currentLevelValue));
            }
        }

        promoteAnimation.AppendInterval(0.3f);

        if (_newFighterMode)
        {
            // New fighters are asked for a name at the end of the sequence. The listener is added
            // at that moment, and `HandleOnWriteNameEnd` removes it.
            promoteAnimation.AppendCallback(() =>
            {
                parent.OpenFighterWriteNameView(fighter.Data, new Text[] { fighterNameTxt });
                CityHud.Instance.writeNameWindow.OnWriteNameEnd += new WriteTextWindow.WriteNameEndHandler(HandleOnWriteNameEnd);
            });
        }

        promoteAnimation.Play();

        promoteAnimation.OnComplete(() =>
        {
            levelUpDarkBackground.gameObject.SetActive(false);
            levelUptext.gameObject.SetActive(false);
            levelUptext.transform.localPosition = originalLevelUpTextPosition;
            Destroy(levelUpParticles.gameObject);
            // A new fighter's close button stays off here; `HandleOnWriteNameEnd` enables it once
            // naming is done.
            parent.closeButton.interactable = true && !newFighter;
            parent.ToggleCloseIfBackgroundClicked(parent.closeButton.interactable);
            continueButton.gameObject.SetActive(true);

            // Tracking runs here only when no skill must be chosen; otherwise `SkillSelected`
            // tracks the level-up along with the chosen skill.
            if (!openSkillsWindow)
            {
                TrackFighterLevelUpIfNeeded();
            }
            else
            {
                OpenSkillSelectionWindow(skills, skillsLevel);
            }

            // If the skill window is open, reopening waits for its close event; otherwise the
            // panel is reopened at once, without animation, when another level or promotion is
            // available.
            if (!skillSelectionView.IsOpen)
            {
                if ((fighter.Data.CanLevelUp() || fighter.Data.CanPromote()))
                {
                    CityHud.Instance.OpenPromoteFighter(fighter, false, trainingBuilding);
                }
            }
            else
            {
                if ((fighter.Data.CanLevelUp() || fighter.Data.CanPromote()))
                {
                    skillSelectionView.OnClose += new GFFWindow.OnCloseHandler(SkillSelectionView_OnClose);
                }
            }
        });
    }

    /// <summary>
    /// The value is shown one higher than passed, and the next one is a further step up. Example: a
    /// relative level of 2 shows "LEVEL 3" and "LEVEL 4"; the promotion path uses the rank title
    /// instead.
    /// </summary>
    private void SetLevelAndNextLevel(bool _isPromotion, int _level)
    {
        _level++;

        string title;
        if (!_isPromotion)
        {
            title = RebornLocalization.Get("_LEVEL");
            currentLevelTxt.text = string.Format("{0} {1}", title, _level.ToString());
        }
        else
        {
            title = RebornLocalization.Get("_RANK");
            currentLevelTxt.text = string.Format("{0} {1}", title, _level.ToString());
        }
        currentLevelTxt.ArabicFix();

        nextLevelTxt.text = string.Format("{0} {1}", title, (_level + 1).ToString());
        nextLevelTxt.ArabicFix();
    }

    /// <summary>
    /// Refreshes the remaining-time label every frame while a leveling task is running.
    /// </summary>
    private void Update()
    {
        UpdateLevelingUpText();
    }

    private void UpdateTrainingStatus(bool _animation)
    {
        List<Reborn.TaskManaging.Task<TaskTypes>> tasksToLevelUp = Reborn.TaskManaging.TaskManager<TaskTypes>.Instance.GetActiveTasks(fighter, TaskTypes.LEVELING_UP);

        // Only the first active leveling task is used; a null or empty list means no training is
        // running.
        trainingToLevelUpTask = (tasksToLevelUp == null || tasksToLevelUp.Count <= 0) ? null : tasksToLevelUp[0];

        if (trainingToLevelUpTask != null)
        {
            // While training runs, the hero's paid package count is set to the full amount for the
            // current level. This keeps the package bar from being shown as unpaid.
            int maxStatuePackages = FighterManager.Instance.heroesUnlocks.GetCurrentLevelTotalPackages(fighter.Data.GetMetaLevel(false));
            fighter.Data.heroNumberOfPackagesPayed = maxStatuePackages;

            SetUpdateLevelButtonState();
            multiResourcesButtonInstance.gameObject.SetActive(false);
            buyHardButton.gameObject.SetActive(true);

            // With the remote free-button setting on and a task no longer than the threshold, the
            // button is set up without a remaining time. Otherwise it is priced by the remaining
            // seconds.
            if (RemoteSettingsController.Instance.LiveSettings.FreeButton && trainingToLevelUpTask.lengthInSeconds <= RemoteSettingsController.Instance.SecondsForFreeButtonToAppear)
            {
                buyHardButton.Initialize(string.Empty, "Promote Window Quick Complete", HardButtonPaid);
            }
            else
            {
                buyHardButton.Initialize((float)trainingToLevelUpTask.GetRemainingTime(), string.Empty, "Promote Window Quick Complete", HardButtonPaid);
            }
            UpdateLevelingUpText();
        }
        else
        {
            // The level button appears only outside the animation, when another level or promotion
            // is possible and the building accepts the action. With no training building,
            // `actionError` is null and both buttons stay hidden.
            if (_animation == false && (fighter.Data.CanLevelUp() || fighter.Data.CanPromote()))
            {
                ActionBuilding.ActionError actionError = trainingBuilding != null ? trainingBuilding.CanDoAction(fighter, "PROMOTE_WINDOW", false) : null;

                if (actionError != null && actionError.canDoAction)
                {
                    SetUpdateLevelButtonState();
                }
                else
                {
                    multiResourcesButtonInstance.gameObject.SetActive(false);
                    buyHardButton.gameObject.SetActive(false);
                }
            }
            else
            {
                multiResourcesButtonInstance.gameObject.SetActive(false);
                buyHardButton.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateLevelingUpText()
    {
        if (trainingToLevelUpTask != null)
        {
            levelingUpRemainingTime.text = string.Format("{0} {1}", RebornLocalization.Get("TRAINING_LEVELING_UP"), trainingToLevelUpTask.GetAutoFormatedDate()).ArabicFix();
        }
    }

    /// <summary>
    /// Closing the parent, by button or by background click, is blocked until `SkillSelected` runs.
    /// </summary>
    public void OpenSkillSelectionWindow(SkillScriptableObject[] _skills, int _skillsLevel)
    {
        skillSelectionView.Open(fighter.Data, _skillsLevel, SkillSelected, null, _skills);
        parent.ToggleCloseIfBackgroundClicked(false);
        parent.closeButton.interactable = false;
    }

    private void SkillSelected(SkillScriptableObject _skill, int _level)
    {
        // Guards against a second callback: only the first selection after `Open` is applied and
        // saved.
        if (!skillAlreadySelected)
        {
            skillAlreadySelected = true;
            parent.closeButton.interactable = true;
            parent.ToggleCloseIfBackgroundClicked(parent.closeButton.interactable);

            fighter.Data.AddNewSkill(_skill.ID(), !active, _level);

            Dictionary<string, string[]> pendingSkills = GameFSM.gameData.GetAllPendingSkills();
            if (pendingSkills.ContainsKey(fighter.Data.id))
            {
                // The pending entry is removed, so the next `ShowGladiator` will not open the
                // skill window again for this fighter.
                GameFSM.gameData.RemovePendingSkills(fighter.Data.id);
            }

            SaveGameManager.Instance.SaveGame();

            // Unlock rows are rebuilt from their stored entries so they reflect the newly added
            // skill.
            foreach (PromoteUnlockInfo unlockInfo in unlocksList)
            {
                unlockInfo.Initialize(fighter.Data, unlockInfo.UnlockEntry);
            }

            TrackFighterLevelUpIfNeeded(_skill);

            SaveGameManager.Instance.SaveGameSoftWithUpload("PromoteFighter");
        }
    }

    private void TrackFighterLevelUpIfNeeded(SkillScriptableObject _skill = null)
    {
        // Only level-ups shown with the animation are reported. Cost and time are queried with -1,
        // where the level button uses 0.
        if (levelUpAnimation)
        {
            GFFResourcesCollection resource = trainingBuilding.GetLevelingUpCost(fighter, -1);

            float levelTime = trainingBuilding.GetLevelingUpTime(fighter, -1);

            EventTracker.Instance.GladiatorActionDDNA(fighter.Data, "gladiatorLevelUp", EventTracker.ProcessStatus.COMPLETE, levelTime, trainingBuilding, 0, null, new GFFResourcesCollection[] { resource }, _skill);
        }
    }

    /// <summary>
    /// Heroes pay the first entry of their package cost for the current meta level; others pay the
    /// building's leveling cost. The duration always comes from the training building, so
    /// `trainingBuilding` must be set here.
    /// </summary>
    public void SetLevelUpdate(bool _hero = false)
    {
        heroesPackagesButton.gameObject.SetActive(false);

        GFFResourcesCollection resourceCost = null;

        if (_hero)
        {
            resourceCost = FighterManager.Instance.heroesUnlocks.GetCurrentPackageCost(fighter.Data.GetMetaLevel(false))[0];
        }
        else
        { 
            resourceCost = trainingBuilding.GetLevelingUpCost(fighter, 0);
        }

        float levelTime = trainingBuilding.GetLevelingUpTime(fighter, 0);

        heroPackageBar.gameObject.SetActive(_hero);

        multiResourcesButtonInstance.gameObject.SetActive(true);

        multiResourcesButtonInstance.Initialize(new GFFResourcesCollection[]{resourceCost}, levelTime, TrainingPaid, "TRAINING_TO_LEVEL_UP", null);

        // The button reads "_PROMOTE" when the fighter can promote, and "LEVEL_UP" otherwise.
        string rankOrPromote = !fighter.Data.CanPromote() ? "LEVEL_UP" : "_PROMOTE";

        multiResourcesButtonInstance.buttonTitle.text = RebornLocalization.Get(rankOrPromote);
        multiResourcesButtonInstance.buttonTitle.ArabicFix();
    }

    /// <summary>
    /// Replaces the level-up button with the statue-package purchase button. That button has zero
    /// duration and calls `OnPayPackage`.
    /// </summary>
    public void SetPackageState(int _currentPackages, int _maxPackages)
    {
        GFFResourcesCollection[] packageCost = FighterManager.Instance.heroesUnlocks.GetCurrentPackageCost(fighter.Data.GetMetaLevel(false));

        heroesPackagesButton.Initialize(packageCost, 0.0f, OnPayPackage, "_BUY_STATUE", null);

        heroPackageBar.gameObject.SetActive(true); 
        heroesPackagesButton.gameObject.SetActive(true);
        multiResourcesButtonInstance.gameObject.SetActive(false);


        // A max of 0 means this level has no package bar, so it is hidden.
        if (_maxPackages > 0)
        {
            heroPackageBar.gameObject.SetActive(true);
            heroPackageBar.Refresh(_currentPackages, _maxPackages);
        }
        else
        {
            //DOES NOT HAVE MATERIALS BAR
            heroPackageBar.gameObject.SetActive(false);
        }
                

    }

    public void SetUpdateLevelButtonState()
    {
        buyHardButton.gameObject.SetActive(false);
        
        if (fighter.Data.type == FighterTypes.HERO)
        {
            int heroMaxPackages = FighterManager.Instance.heroesUnlocks.GetCurrentLevelTotalPackages(fighter.Data.GetMetaLevel(false));
            int packagesPayed = fighter.Data.heroNumberOfPackagesPayed;

            // The level button appears once at most one package is left unpaid. Example: with 5
            // packages, 4 paid shows the level button and 3 paid shows the package button. With 0
            // packages, 0 >= -1 also shows the level button, and the bar is then hidden below.
            if (packagesPayed >= heroMaxPackages - 1)
            {
                SetLevelUpdate(true);
                heroPackageBar.Refresh(packagesPayed, heroMaxPackages);
            }
            else
            {
                SetPackageState(packagesPayed, heroMaxPackages);
            }

            if (heroMaxPackages == 0)
            {
                heroPackageBar.gameObject.SetActive(false);
            }
        }
        else
        {
            SetLevelUpdate(false);
        }
    }

    private void OnPayPackage(bool _succed)
    {
        if (_succed)
        {
            // The count is raised before the cost is subtracted and the game is saved. The refresh
            // may then switch to the level-up button.
            fighter.Data.heroNumberOfPackagesPayed++;
            GFFResourcesCollection[] packageCost = FighterManager.Instance.heroesUnlocks.GetCurrentPackageCost(fighter.Data.GetMetaLevel(false));
            GFFResourcesManager.Instance.TrySubstract(packageCost, null);
            SaveGameManager.Instance.SaveGameSoftWithUpload("HeroLevelPackagePayed");
            SetUpdateLevelButtonState();
        }
        else
        {
            GFFResourcesCollection[] packageCost = FighterManager.Instance.heroesUnlocks.GetCurrentPackageCost(fighter.Data.GetMetaLevel(false));
            // On a failed purchase, only the missing resource amounts are computed and offered in
            // the hard-currency window.
            ResourcesCollection<ResourceTypes>[] resources = GFFResourcesManager.Instance.GetResourcesDiff(packageCost);
            GFFBuyHardWindow.Instance.Open("BUY_RESOURCES_SIMPLE_MESSAGE", OnHardCoinWindowClick, null, resources);
        }
    }

    /// <summary>
    /// After a successful hard-currency purchase, the package is counted, saved, charged and the
    /// buttons refreshed, as in the paid path of `OnPayPackage`.
    /// </summary>
    private void OnHardCoinWindowClick(bool _succeded)
    {
        if (_succeded)
        {
            fighter.Data.heroNumberOfPackagesPayed++;
            SaveGameManager.Instance.SaveGameSoftWithUpload("HeroLevelPackagePayed");
            GFFResourcesCollection[] heroesViews = FighterManager.Instance.heroesUnlocks.GetCurrentPackageCost(fighter.Data.GetMetaLevel(false));
            GFFResourcesManager.Instance.TrySubstract(heroesViews, null);
            SetUpdateLevelButtonState();
        }
    }
}
