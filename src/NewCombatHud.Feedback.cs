/*
 * Creates, reuses and tears down the combat HUD's per-fighter visuals: world markers, name labels,
 * skill info rows, floating skill and condition feedback, and lines drawn from one marker to
 * another. The shared state is a set of dictionaries keyed by fighter (worldMarkersPool,
 * fighterNameInfoPool, skillsUiFeedbackGroups): creation methods add entries, and removal methods
 * destroy or hide the object and drop the key. The feedback methods create a fighter's feedback
 * group on first use, then fetch or set up one keyed entry in it and refresh it with the new
 * value. The nested placement state wires fighter add and remove events, shows the placement UI,
 * builds the fighter scroll on its first entry and refreshes it on later ones, then picks which
 * names or life bars to show from the round index and retry flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static FSM;
using UnityEngine.UI;
using System;
using System.Runtime.CompilerServices;

public partial class NewCombatHud : MonoBehaviour
{
    /// <summary>
    /// Sets the Y offset that CreateSkillsUiFeedbackGroup puts in place of the prefab's own
    /// offset.y when a group is created with _combatOffset set.
    /// </summary>
    static NewCombatHud()
    {
        SKILLS_UI_FEEDBACK_GROUP_Y_OFFSET_COMBAT = 1.25f;
    }

    /// <summary>
    /// With _create true a new marker is instantiated and added, and Dictionary.Add throws if the
    /// fighter already has a key. With _create false the existing marker is looked up and one is
    /// instantiated only if the lookup gives null. Player fighters get the Friend scheme and all
    /// others Enemy, then the marker is initialized and its life bar set to _toggleLife.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private FighterWorldMarker CreateOrInitializeMarker(AbstractFighter _fighter, bool _create, bool _toggleLife)
    {
        var t_marker = default(FighterWorldMarker);
            if (_create)
            {
                t_marker = Instantiate(fighterWorldMarkerPrefab);
                worldMarkersPool.Add(_fighter, t_marker);
            }
            else
            {
                t_marker = GetFighterMarker(_fighter);
                if (t_marker == null)
                {
                    t_marker = Instantiate(fighterWorldMarkerPrefab);
                    worldMarkersPool.Add(_fighter, t_marker);
                }
            }

            FighterWorldMarker.ColorScheme t_colorScheme = FighterWorldMarker.ColorScheme.Neutral;
            if (_fighter.IsPlayer)
            {
                t_colorScheme = FighterWorldMarker.ColorScheme.Friend;
            }
            else
            {
                t_colorScheme = FighterWorldMarker.ColorScheme.Enemy;
            }
            t_marker.Initialize(this, t_colorScheme, _fighter);
            t_marker.ToggleLifeBar(_toggleLife);

            return t_marker;
    }

    /// <summary>
    /// A null fighter is ignored. The key is removed even when its marker was already null or
    /// destroyed, so stale entries don't stay in the pool.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveMarker(AbstractFighter _who)
    {
        if (_who == null) return;
        if (worldMarkersPool.ContainsKey(_who))
        {
            if (worldMarkersPool[_who] != null)
            {
                Destroy(worldMarkersPool[_who].gameObject);
            }
            worldMarkersPool.Remove(_who);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void HandleReplayButtonClicked()
    {
        CombatManager.Instance.StartReplay();
    }

    /// <summary>
    /// Works only while the combat manager is in its idle or place-fighter state. It anchors to the
    /// fighter's name label if one exists, else to its marker's life bar. If neither exists, a null
    /// rect is passed to ShowToolTip.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowFighterTooltip(AbstractFighter _who)
    {
        var t_rectTransform = default(RectTransform);
            if (CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.idleState
                || CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.placeFighterState)
            {
                t_rectTransform = null;
                if (fighterNameInfoPool.ContainsKey(_who))
                {
                    t_rectTransform = fighterNameInfoPool[_who].GetComponent<RectTransform>();
                }
                else
                {
                    var t_marker = GetFighterMarker(_who);
                    if (t_marker != null)
                    {
                        t_rectTransform = t_marker.lifeBar.GetComponent<RectTransform>();
                    }
                }

                if(ToolTipManager.Instance != null)
                {
                    ToolTipManager.Instance.ShowToolTip(fighterTooltip, t_rectTransform, Vector2.zero, ToolTipManager.TOOLTIP_POSITION.MiddleLeft);
                }
            }
    }

    /// <summary>
    /// Rebuilds one skill info row per fighter from the reference template and counts how many rows
    /// report themselves visible.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CreateSkillCombatInfoCopies()
    {
        var t_allCombatFighters = CombatManager.Instance.GetFighters(true);
            // Array.Sort works in place, so sorting a copy keeps the array returned by GetFighters
            // in its original order.
            var t_allCombatFightersAdded = new AbstractFighter[t_allCombatFighters.Length];
            Array.Copy(t_allCombatFighters, t_allCombatFightersAdded, t_allCombatFighters.Length);
            Array.Sort(t_allCombatFightersAdded, delegate (AbstractFighter _fighter1, AbstractFighter _fighter2)
            {
                // Subtraction gives an ascending order by AddedIndex: for 5 and 2 it returns 3, so
                // the fighter added second in that pair sorts after the one with index 2.
                return _fighter1.AddedIndex - _fighter2.AddedIndex;
            });

            // Rows from an earlier call are destroyed first, so repeated calls don't pile up
            // copies.
            for (int i = 0; i < fighterSkillInfoCopies.Count; i++)
            {
                Destroy(fighterSkillInfoCopies[i].gameObject);
            }
            fighterSkillInfoCopies.Clear();

            // The template is active while it's being cloned so the copies start active. It's
            // hidden again at the end so only the copies show.
            fighterReferenceSkillsInfo.gameObject.SetActive(true);

            int visibleCopies = 0;

            foreach (var _fighter in t_allCombatFightersAdded)
            {
                var t_copy = Instantiate(fighterReferenceSkillsInfo);
                t_copy.transform.SetParent(fighterReferenceSkillsInfo.transform.parent, false);
                fighterSkillInfoCopies.Add(t_copy);

                if (t_copy.Initialize(_fighter))
                {
                    visibleCopies++;
                }
            }

            // If no row is visible the skill points panel is hidden. This method never shows it
            // again.
            if(visibleCopies == 0)
            {
                skillPointsParent.gameObject.SetActive(false);
            }

            fighterReferenceSkillsInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Dictionary.Add throws if this fighter already has a name label, so each fighter gets this
    /// call once.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CreateFighterNameInfoCopy(AbstractFighter _target)
    {
        var t_fighterNameInfo = this.InstantiateUIPrefab(fighterNameInfoPrefab);
            t_fighterNameInfo.Initialize(_target);

            fighterNameInfoPool.Add(_target, t_fighterNameInfo);
    }

    /// <summary>
    /// Dead fighters, and sides whose flag is false, are skipped. Each fighter that is affected has
    /// its life bar hidden whatever _toggle is. For example, (true, false, true) shows enemy names,
    /// hides enemy life bars and leaves players untouched.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ToggleNames(bool _toggle, bool _player, bool _enemy)
    {
        foreach (var t_keyValuePair in fighterNameInfoPool)
        {
            if (t_keyValuePair.Key.IsDead()) continue;
            if(t_keyValuePair.Key.IsPlayer && !_player) continue;
            if(!t_keyValuePair.Key.IsPlayer && !_enemy) continue;
            t_keyValuePair.Value.gameObject.SetActive(_toggle);

            var t_fighterCostMarker = GetFighterMarker(t_keyValuePair.Key);
            if (t_fighterCostMarker != null)
            {
                t_fighterCostMarker.ToggleLifeBar(false);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public BossPresentation OpenBossPresentation(string _bossName)
    {
        bossPresentation.Open(_bossName);
        return bossPresentation;
    }

    /// <summary>
    /// The button shows only when it's requested and the current match allows speed changes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ToggleSpeedButton(bool _toggle)
    {
        var t_canChangeSpeed = CombatManager.Instance.BaseMatch.canChangeCombatSpeed;
            speedButton.gameObject.SetActive(_toggle && t_canChangeSpeed);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ToggleAutoButton(bool _toggle)
    {
        autoButton.gameObject.SetActive(_toggle);
    }

    /// <summary>
    /// Banners get no group, and a fighter that already has one keeps it. The offset's other parts
    /// come from the prefab. Only y changes: with _combatOffset it becomes the static 1.25,
    /// otherwise it keeps the prefab's y.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateSkillsUiFeedbackGroup(AbstractFighter _fighter, bool _combatOffset)
    {
        var t_skillsUiFeedbackGroup = default(SkillsUiFeedbackGroup);

            if (_fighter.IsBanner)
            {
                return;
            }

            var t_exists = skillsUiFeedbackGroups.ContainsKey(_fighter);
            if(t_exists)
            {
                return;
            }

            t_skillsUiFeedbackGroup = Instantiate(skillsUIFeedbackGroupPrefab);
            t_skillsUiFeedbackGroup.transform.SetAsLastSibling();

            var t_offset = skillsUIFeedbackGroupPrefab.offset;
            t_offset.y = _combatOffset ? SKILLS_UI_FEEDBACK_GROUP_Y_OFFSET_COMBAT : skillsUIFeedbackGroupPrefab.offset.y;
            t_skillsUiFeedbackGroup.Init(_fighter, t_offset);

            skillsUiFeedbackGroups.Add(_fighter, t_skillsUiFeedbackGroup);
    }

    /// <summary>
    /// The group is deactivated, not destroyed. Dropping the key means the next create call
    /// instantiates a new one.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveUiSkillsFeedbackGroup(AbstractFighter _fighter)
    {
        if(skillsUiFeedbackGroups.ContainsKey(_fighter))
        {
            skillsUiFeedbackGroups[_fighter].gameObject.SetActive(false);
            skillsUiFeedbackGroups.Remove(_fighter);
        }
    }

    /// <summary>
    /// Feedback appears over the target. For banners it returns null, so callers must handle null.
    /// A missing group is created with the combat offset when the current Fsm state is combatState.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SkillUiFeedback CreateSkillUiFeedback(SkillScriptableObject _skill, AbstractFighter _target, AbstractFighter _executer, float _value, bool _positive, bool _isPercentage)
    {
            var t_whoShouldDisplayTheFeedback = _target;

            if (t_whoShouldDisplayTheFeedback.IsBanner)
            {
                return null;
            }

            var t_skillsUiFeedbackGroup = default(SkillsUiFeedbackGroup);
            if (!skillsUiFeedbackGroups.ContainsKey(t_whoShouldDisplayTheFeedback))
            {
                CreateSkillsUiFeedbackGroup(t_whoShouldDisplayTheFeedback, Fsm.GetCurrentState() == combatState);
            }
            t_skillsUiFeedbackGroup = skillsUiFeedbackGroups[t_whoShouldDisplayTheFeedback];

            // The entry is looked up by skill ID. It's initialized with ID and icon only while it
            // reports not initialized, and it's refreshed with the value on every call.
            var t_skill = t_skillsUiFeedbackGroup.GetExistingSkillUiFeedback(_skill.ID(), true);
            if (!t_skill.IsInitialized())
            {
                t_skill.Initialize(_skill.ID(), _skill.spriteIcon);
            }

            // Only positive skills with area above 1 at index 0 draw a line from executer to
            // target. For example, area 3 positive draws one, while area 1, or any negative hit,
            // doesn't.
            if (_skill.GetArea(0) > 1 && _positive)
            {
                CreateLineFeedback(_skill, _target, _executer, _positive);
            }

            t_skill.Refresh(_value, _positive, _isPercentage);
            return t_skill;
    }

    /// <summary>
    /// Skills aimed at enemies use the marker prefab's enemy colour and every other target type
    /// uses the friendly colour. If the target has no marker, the overload below returns null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SkillLineController CreateLineFeedback(SkillScriptableObject _skill, AbstractFighter _target, AbstractFighter _executer, bool _positive)
    {
            var t_targetMarker = GetFighterMarker(_target);
            Color t_color;
            if (_skill.skillTarget == SkillTarget.ENEMY)
            {
                t_color = fighterWorldMarkerPrefab.enemyVars.color;
            }
            else
            {
                t_color = fighterWorldMarkerPrefab.friendlyVars.color;
            }

            return CreateLineFeedback(t_targetMarker, _executer, t_color, _positive);
    }

    /// <summary>
    /// A line is made only when both markers exist, otherwise null is returned. Positive lines get
    /// 0.3 in Enable and are destroyed after 1.5 seconds. Negative ones get 0 and 0.5 seconds.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SkillLineController CreateLineFeedback(FighterWorldMarker _target, AbstractFighter _executer, Color _color, bool _positive)
    {
            var t_executerMarker = GetFighterMarker(_executer);
            var t_targetMarker = _target;
            var t_line = default(SkillLineController);
            if (t_executerMarker != null && t_targetMarker != null)
            {
                t_line = Instantiate(skillLineControllerPrefab);
                var t_time = _positive ? .3f : 0;
                t_line.Enable(t_executerMarker, t_targetMarker, t_time);

                t_line.SetCustomColor(_color);

                t_line.AutoDestroy(_positive ? 1.5f : .5f);
            }

            return t_line;
    }

    /// <summary>
    /// Same timing and colour handling as the marker overload, but the end point is any transform,
    /// so only the executer's marker is checked.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SkillLineController CreateLineFeedback(Transform _target, AbstractFighter _executer, Color _color, bool _positive)
    {
            var t_executerMarker = GetFighterMarker(_executer);
            var t_line = default(SkillLineController);
            if (t_executerMarker != null)
            {
                t_line = Instantiate(skillLineControllerPrefab);
                var t_time = _positive ? .3f : 0;
                t_line.Enable(t_executerMarker, _target, t_time);

                t_line.SetCustomColor(_color);

                t_line.AutoDestroy(_positive ? 1.5f : .5f);
            }

            return t_line;
    }

    /// <summary>
    /// A group created here always uses the combat offset. Entries are keyed by the damage
    /// condition's name, so each condition name has one entry per fighter, refreshed as a
    /// non-percentage value.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SkillUiFeedback CreateDamageConditionUiFeedback(ConditionController _conditionController, float _value, bool _positive)
    {
            var t_whoShouldDisplayTheFeedback = _conditionController.Target;
            if (t_whoShouldDisplayTheFeedback.IsBanner)
            {
                return null;
            }
            var t_skillsUiFeedbackGroup = default(SkillsUiFeedbackGroup);
            if (!skillsUiFeedbackGroups.ContainsKey(t_whoShouldDisplayTheFeedback))
            {
                CreateSkillsUiFeedbackGroup(t_whoShouldDisplayTheFeedback, true);
            }
            t_skillsUiFeedbackGroup = skillsUiFeedbackGroups[t_whoShouldDisplayTheFeedback];

            var t_key = _conditionController.damageModifierValuePair.damageCondition.name;
            var t_skillUiFeedback = t_skillsUiFeedbackGroup.GetExistingSkillUiFeedback(t_key, true);
            if (!t_skillUiFeedback.IsInitialized())
            {
                t_skillUiFeedback.Initialize(t_key, _conditionController.damageModifierValuePair.damageCondition.icon);
            }

            t_skillUiFeedback.Refresh(_value, _positive, false);
            return t_skillUiFeedback;
    }

    /// <summary>
    /// The text object is activated even when _option is false, and Toggle then sets its state.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ToogleTacticView(bool _option)
    {
        tacticViewText.gameObject.SetActive(true);
        tacticViewText.Toggle(_option);
    }
    
    /// <summary>
    /// Only the HUD transform reaches the prefab. The unlocked mission's data isn't passed on.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandleOnUnlockedAchievement(AchievementMission _mission)
    {
        achievementUnlockedPrefab.Initialize(transform);
    }

    #region INNER_CLASSES
    [Serializable]
    public partial class BasePlaceFightersState : FSMState
    {
        public GameObject background;
        public GameObject clanDonationActive;
        public Image clanDonationIcon;
        public GameObject emptyFighterSlotTemplate;
        public GameObject fighterCountersParent;
        public List<FighterQuantityCounter> fighterQuantitiesCounters = new List<FighterQuantityCounter>();
        public List<CombatFighterInfo> fightersScroll = new List<CombatFighterInfo>();
        /// <summary>
        /// Row count the scroll is padded up to with empty slots.
        /// </summary>
        public int fillWithEmptySlotsQuantity;
        /// <summary>
        /// While true, Enter builds the scroll from scratch. Enter clears it at its end, so later
        /// entries only refresh.
        /// </summary>
        public bool firstTime;
        public FighterQuantityCounter generalFighterCounter;
        private NewCombatHud myOwner;
        public FighterQuantityCounter referenceFighterCounter;
        public CombatFighterInfo referenceFighterInfo;
        public RectTransform scrollContent;
        public GameObject statBonusesParent;
        public FighterStatBonus statBonusesTemplate;

        /// <summary>
        /// Templates and panels are hidden here and shown by Enter. The row list starts empty so
        /// the first Enter fills it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Init()
        {
            base.Init();

            myOwner = owner as NewCombatHud;
            fightersScroll = new List<CombatFighterInfo>();

            referenceFighterInfo.gameObject.SetActive(false);
            fighterCountersParent.SetActive(false);
            statBonusesParent.gameObject.SetActive(false);

            emptyFighterSlotTemplate.gameObject.SetActive(false);
            background.SetActive(false);

            clanDonationActive.SetActive(false);
        }

        /// <summary>
        /// Subscribes to the manager's fighter events, shows the placement UI, fills or refreshes
        /// the fighter scroll and sets name and life bar visibility.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            CombatManager.Instance.OnFighterAdded += OnFighterAdded;
            CombatManager.Instance.OnFighterRemoved += OnFighterRemoved;

            background.SetActive(true);

            myOwner.startAnimation.gameObject.SetActive(false);


            myOwner.fightersInfoPanel.SetActive(true);
            referenceFighterCounter.transform.parent.gameObject.SetActive(true);

            statBonusesParent.gameObject.SetActive(true);

            myOwner.hardCoinsBar.gameObject.SetActive(true);

            // The surrender button follows canSurrender. With no BaseMatch its state is left as it
            // was.
            if (CombatManager.Instance.BaseMatch != null)
            {
                if (CombatManager.Instance.BaseMatch.canSurrender)
                {
                    myOwner.surrenderButton.gameObject.SetActive(true);
                }
                else
                {
                    myOwner.surrenderButton.gameObject.SetActive(false);
                }
            }

            var gameData = GameFSM.gameData;
            var fighters = default(List<FighterData>);
            //If we come from the CharactersView state, use that list of fighters.
            if (gameData.fighters != null && gameData.fighters.Count > 0)
            {
                fighters = gameData.fighters;
            }
            else
            {
                // With no fighter list from game data, AI fighters are generated with totalPower
                // divided by restrictionsQuantity. That divisor defaults to 3, and an ALL
                // restriction replaces it with its quantity, the last such one winning. For
                // example, 900 with no ALL restriction gives 300, and with an ALL quantity of 5
                // gives 180.
                var maxFightersPower = CombatManager.Instance.MatchSnapshot.totalPower;
                var gachaLVL = CombatManager.Instance.MatchSnapshot.lootMetaLevel;
                int restrictionsQuantity = 3;
                if (GameFSM.Instance.combatState.exampleMatch.fighterClassRestrictions != null && GameFSM.Instance.combatState.exampleMatch.fighterClassRestrictions.Length > 0)
                {
                    foreach (var fighterClassRestriction in GameFSM.Instance.combatState.exampleMatch.fighterClassRestrictions)
                    {
                        if (fighterClassRestriction.fighterType == FighterTypes.ALL)
                        {
                            restrictionsQuantity = fighterClassRestriction.quantity;
                        }
                    }
                }

                fighters = FighterManager.Instance.GenerateBunchOfAIFighterData(FighterTypes.ALL, maxFightersPower / (restrictionsQuantity), 9, gachaLVL);
            }

            // The template is active while rows are cloned, so the copies start active. The layout
            // is rebuilt before the rows get their data.
            if (firstTime)
            {
                CreateFighterClassCounters();
                CreateFighterStatBonuses();
                fighters = GetOrderedFighters(fighters);
                referenceFighterInfo.gameObject.SetActive(true);

                // Padding count: for example, a fill target of 12 with 9 fighters gives 3 empty
                // slots. With 15 fighters it is -3, and the loop below adds none.
                var t_emptySlotsQuantity = fillWithEmptySlotsQuantity - fighters.Count;
                for (int i = 0; i < fighters.Count; i++)
                {
                    var t_fighterInfo = Instantiate(referenceFighterInfo);
                    t_fighterInfo.transform.SetParent(scrollContent, false);
                    fightersScroll.Add(t_fighterInfo);
                }

                LayoutRebuilder.ForceRebuildLayoutImmediate(scrollContent);

                // display fighters without counting empty slots
                for (int i = 0; i < fighters.Count; i++)
                {
                    var fighterData = fighters[i];
                    fightersScroll[i].Initialize(fighterData);
                }

                if (t_emptySlotsQuantity > 0)
                {
                    emptyFighterSlotTemplate.SetActive(true);
                    for (int i = 0; i < t_emptySlotsQuantity; i++)
                    {
                        // add empty slots to have some sort of symetry of the scroll
                        CreateEmptySlot();
                    }
                }

                emptyFighterSlotTemplate.SetActive(false);
                referenceFighterInfo.gameObject.SetActive(false);
            }
            else
            {
                // Later entries reuse the rows built earlier and only refresh them and the class
                // counters.
                for (int i = 0; i < fightersScroll.Count; i++)
                {
                    fightersScroll[i].Refresh(false);
                }

                int fighterQuantitiesCounterIndex = 0;
                while (fighterQuantitiesCounterIndex < fighterQuantitiesCounters.Count)
                {
                    var fighterQuantitiesCounter = fighterQuantitiesCounters[fighterQuantitiesCounterIndex];
                    fighterQuantitiesCounter.Refresh();
                    fighterQuantitiesCounterIndex++;
                }
            }

            // On the first round, when it isn't a retry, enemy names are shown and, through
            // ToggleNames, their life bars hidden. Otherwise a fighter with a marker gets its life
            // bar shown if it's a player, or if the round is a retry. So on a retry every marked
            // fighter's bar is shown, and on a non-retry later round only players' bars are.
            if (CombatManager.Instance.RoundIndex == 0 && !CombatManager.Instance.IsRoundRetry)
            {
                myOwner.ToggleNames(true, false, true);
            }
            else
            {
                var t_allCombatFighters = CombatManager.Instance.GetFighters();

                for (int i = 0; i < t_allCombatFighters.Length; i++)
                {
                    var t_fighter = t_allCombatFighters[i];
                    var t_marker = myOwner.GetFighterMarker(t_fighter);
                    if (t_marker == null) continue;

                    var t_showCounterAfterWining = !t_fighter.IsPlayer && CombatManager.Instance.IsRoundRetry;
                    var t_showCounterWhenPlayer = t_fighter.IsPlayer;
                    var t_showCounterAfterWinningWhenPlayer = t_showCounterAfterWining || t_showCounterWhenPlayer;
                    if (!t_showCounterAfterWinningWhenPlayer) continue;

                    t_marker.ToggleLifeBar(true);
                }
            }

            // Set last so that every Enter after the first takes the refresh branch.
            firstTime = false;
        }
    }
    #endregion
}
