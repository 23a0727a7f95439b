/*
 * Drives the combat HUD while the player places fighters before a round. A shared base state hides
 * the placement panels and unsubscribes from the CombatManager fighter-added and fighter-removed
 * events on exit, and it holds helpers that build empty slots, per-class fighter counters, a
 * fighter ordering and stat-bonus widgets. PlaceFightersState shows the to-combat, record and AR
 * buttons on entry and keeps them interactable only while the player has fighters, updating a
 * difficulty bar from player versus enemy power. ExploringState shows a paid to-combat button
 * whose callback leaves explore mode and switches the state machine to the placement state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ElmeNex;
using Settworks.Hexagons;
using System.Collections.Generic;
using GameSparks.Core;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using static FSM;

public partial class NewCombatHud : MonoBehaviour
{
    public partial class BasePlaceFightersState : FSMState
    {
        /// <summary>
        /// Unsubscribing here stops an exited state's handlers from toggling buttons or the
        /// difficulty bar when fighters are later added or removed, then every placement-only panel
        /// is hidden.
        /// </summary>
        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            CombatManager.Instance.OnFighterAdded -= OnFighterAdded;
            CombatManager.Instance.OnFighterRemoved -= OnFighterRemoved;
            myOwner.fightersInfoPanel.SetActive(false);
            referenceFighterCounter.transform.parent.gameObject.SetActive(false);
            statBonusesParent.gameObject.SetActive(false);
            myOwner.hardCoinsBar.gameObject.SetActive(false);
            myOwner.surrenderButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Empty hook that derived states override. The base class only unsubscribes it on exit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnFighterAdded(AbstractFighter _fighter, bool _isPlayer)
        {
        }

        /// <summary>
        /// Empty hook, overridden in the same way as OnFighterAdded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnFighterRemoved(AbstractFighter _fighter, bool _isPlayer)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateEmptySlot()
        {
            GameObject instance = Instantiate(emptyFighterSlotTemplate);
            // Passing false keeps the template's local layout values instead of its world
            // position, which is what UI children under a layout container need.
            instance.transform.SetParent(scrollContent, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateFighterClassCounters()
        {

            int numFighterCounters = 0;

            // The reference counter is switched on so that clones start active, and it is switched
            // off again at the end so only the clones stay visible.
            referenceFighterCounter.gameObject.SetActive(true);
            foreach (FighterClassRestrictionsSV restriction in CombatManager.Instance.ClassRestrictions)
            {
                if (restriction.fighterType == FighterTypes.ALL)
                {
                    // A restriction for every fighter type reuses the existing general counter
                    // rather than cloning one. Several such restrictions would add that same
                    // counter to the list more than once.
                    generalFighterCounter.Initialize(restriction);
                    fighterQuantitiesCounters.Add(generalFighterCounter);
                }
                else
                {
                    if (restriction.quantity > 0)
                    {
                        var fighterQuantityCounter = Instantiate(referenceFighterCounter);
                        fighterQuantityCounter.transform.SetParent(referenceFighterCounter.transform.parent, false);
                        // Each clone goes to the front, so the restrictions appear in reverse
                        // order and the hidden reference stays last.
                        fighterQuantityCounter.transform.SetAsFirstSibling();
                        fighterQuantityCounter.Initialize(restriction);
                        fighterQuantitiesCounters.Add(fighterQuantityCounter);
                    }
                }
                // This counts every restriction, including skipped ones with zero quantity. A
                // single zero-quantity restriction therefore still shows the parent, with no clone
                // in it.
                numFighterCounters++;
            }

            if (numFighterCounters == 0)
            {
                fighterCountersParent.SetActive(false);
            }
            else
            {
                fighterCountersParent.SetActive(true);
            }

            referenceFighterCounter.gameObject.SetActive(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<FighterData> GetOrderedFighters(List<FighterData> _fightersData)
        {
            // The match is loaded once and used for every restriction lookup in the loops below.
            BaseMatch baseMatch = CombatManager.Instance.MatchSnapshot.LoadBaseMatch<BaseMatch>();
            // Sorts the caller's list in place by descending power, so the returned list is the
            // same instance. For example, powers 10, 30, 20 become 30, 20, 10.
            _fightersData.Sort((x, y) =>
            {
                return y.power - x.power;
            });

            // Example with A (power 30, busy), B (20, free, eligible) and C (10, free, eligible).
            // At i=0, j=2 swaps C to the front (C, B, A), then j=1 swaps B in (B, C, A). At i=1, C
            // is free and eligible, so nothing moves. The result is B, C, A.
            for (int i = 0; i < _fightersData.Count; i++)
            {
                FighterData data1 = _fightersData[i];
                // The task and restriction for slot i are read once per i and are not re-read
                // after a swap changes who sits at i. A null restriction counts as not eligible.
                TaskTypes taskType1 = FighterManager.Instance.GetFighterCurrentTask(data1);
                FighterClassRestrictionsSV restriction1 = baseMatch.GetFighterClassRestriction(data1.type, true);
                for (int j = _fightersData.Count - 1; j > i; j--)
                {
                    FighterData data2 = _fightersData[j];
                    TaskTypes taskType2 = FighterManager.Instance.GetFighterCurrentTask(data2);
                    FighterClassRestrictionsSV restriction2 = baseMatch.GetFighterClassRestriction(data2.type, true);

                    // If the fighter at i is already free and eligible it stays where it is and
                    // no swap happens for this i.
                    if (taskType1 == TaskTypes.NONE &&
                        restriction1 != null && restriction1.IsMeetingRestriction())
                    {
                        continue;
                    }
                    else
                    {
                        // Otherwise the first eligible fighter found scanning from the end is
                        // swapped in. Later matches in the same pass keep swapping with the new
                        // occupant of i, so the power order is not kept among moved fighters.
                        if (taskType2 == TaskTypes.NONE &&
                        restriction2 != null && restriction2.IsMeetingRestriction())
                        {
                            FighterData temp = _fightersData[j];
                            _fightersData[j] = _fightersData[i];
                            _fightersData[i] = temp;
                        }
                    }
                }
            }

            return _fightersData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateFighterStatBonuses()
        {
            statBonusesTemplate.gameObject.SetActive(true);
            // The sword-and-shield base stats serve only as the list of stat types to check. The
            // values shown come from the player's bonuses.
            FighterStats swordShieldStats = FighterManager.Instance.GetFighterStats(FighterTypes.SWORD_SHIELD).GetComponent<FighterStatsMonobehaviourWrapper>().fighterStats;
            MatchSnapshot.MatchPlayerInfo playerInfo = CombatManager.Instance.MatchSnapshot.playerInfo;
            foreach (FighterStatSO.SerializableFighterStat serializableFighterStat in swordShieldStats.baseStats)
            {
                float statValue = playerInfo.GetStatBonus(serializableFighterStat.stat.statType);
                // Only stats with a nonzero bonus get a widget. Each new widget goes to the front,
                // ahead of earlier ones and the hidden template.
                if (statValue != 0)
                {
                    var fighterStatBonus = Instantiate(statBonusesTemplate);
                    fighterStatBonus.transform.SetParent(statBonusesTemplate.transform.parent, false);
                    fighterStatBonus.transform.SetAsFirstSibling();
                    fighterStatBonus.Initialize(serializableFighterStat.stat, statValue);
                }
            }
            statBonusesTemplate.gameObject.SetActive(false);

            if (playerInfo.HasClanDonationActive())
            {
                ResourceTypes resource = playerInfo.clanDonationResource;
                // With an active donation in one of the two clan orb resources, the indicator is
                // neither shown nor hidden and keeps its previous state.
                if (!(resource == ResourceTypes.CLAN_BLUE_ORB || resource == ResourceTypes.CLAN_PINK_ORB))
                { 
                    clanDonationActive.SetActive(true);
                    GFFResourcesIcons icon = GFFResourcesManager.Instance.GetResourceIcon(playerInfo.clanDonationResource);
                    // If no icon is found, the indicator is still shown with whatever sprite it
                    // already had.
                    if (icon != null)
                    {
                        clanDonationIcon.sprite = icon.sprite;
                    }
                }
            }
            else
            {
                clanDonationActive.SetActive(false);
            }
        }
    }

    [System.Serializable]
    public partial class PlaceFightersState : BasePlaceFightersState
    {
        public RebornButton arButton;
        public DifficultyBar difficultybar;
        /// <summary>
        /// Set in Init by casting the owner. It is null if the owner is not a NewCombatHud.
        /// </summary>
        private NewCombatHud myOwner;
        public RebornButton recordCombatButton;
        public Text skillPointsLabel;
        public GameObject skillPointsParent;
        public RebornButton toCombatButton;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Init()
        {
            // Everything starts hidden. Enter shows what the current round allows.
            base.Init();
            myOwner = owner as NewCombatHud;
            recordCombatButton.gameObject.SetActive(false);
            toCombatButton.gameObject.SetActive(false);
            difficultybar.gameObject.SetActive(false);
            arButton.gameObject.SetActive(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Enter(System.Collections.Hashtable _parameters)
        {
            base.Enter(_parameters);
            difficultybar.gameObject.SetActive(false);
            toCombatButton.gameObject.SetActive(true);
            if (CombatManager.Instance.RoundIndex == 0)
            {
                recordCombatButton.gameObject.SetActive(true);
            }
            EnableARButtonIfPossible();
            // Every subscription made here is removed in Exit. Without that pairing, re-entering
            // the state would attach the handlers again and fire them once per entry.
            toCombatButton.OnClickEvent += ToCombatButton_OnClickEvent;
            arButton.OnClickEvent += ArButton_OnClickEvent;

            recordCombatButton.OnClickEvent += RecordCombatButton_OnClickEvent;
            recordCombatButton.gameObject.SetActive(RecordVideoManager.Instance.IsRecordVideoAvilable());

            // Skill points appear only after the first round.
            if (CombatManager.Instance.RoundIndex == 0)
            {
                skillPointsParent.gameObject.SetActive(false);
            }
            else
            {
                skillPointsParent.gameObject.SetActive(true);
                skillPointsLabel.text = CombatManager.Instance.skillPointsManagerPlayer.SkillPoints.ToString();
            }

            // Comprobacion de si tenemos luchadores vivos
            GameObject[] playerFighterObjects = GameObject.FindGameObjectsWithTag("Player");
            int numPlayerAlive = 0;
            for (int i = 0; i < playerFighterObjects.Length; i++)
            {
                GameObject go = playerFighterObjects[i];
                AbstractFighter fighter = go.GetComponent<AbstractFighter>();
                // Only live, non-banner fighters tagged as Player count. Objects with the tag but
                // without an AbstractFighter are skipped.
                if (fighter != null && !fighter.IsDead() && !fighter.IsBanner)
                {
                    ++numPlayerAlive;
                }
            }

            // In explore mode the buttons stay interactable even when no player fighters are
            // alive.
            if (numPlayerAlive == 0 && !CombatManager.Instance.ExploreMode)
            {
                toCombatButton.interactable = false;
                arButton.interactable = false;
                return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            toCombatButton.OnClickEvent -= ToCombatButton_OnClickEvent;
            arButton.OnClickEvent -= ArButton_OnClickEvent;

            // Removing the record handler after a click has already removed it has no effect,
            // because removing a delegate that is not subscribed from a C# event does nothing.
            recordCombatButton.OnClickEvent -= RecordCombatButton_OnClickEvent;
            skillPointsParent.gameObject.SetActive(false);
            recordCombatButton.gameObject.SetActive(false);
            arButton.gameObject.SetActive(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Update()
        {
            base.Update();
            AbstractFighter firstDraggedFighter = null;
            HexCoord hexCoord = HexCoord.origin;
            // Each frame checks whether the player started dragging from a placed fighter and, if
            // so, hands that fighter to the order controller.
            if (myOwner.m_giveOrderControllerUi.CheckDragFromFighter(out firstDraggedFighter))
            {
                myOwner.m_giveOrderControllerUi.StartDraggingToGiveOrder(firstDraggedFighter);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnFighterAdded(AbstractFighter _fighter, bool _isPlayer)
        {
            RecalculateDifficultyBar();
            var playerFighters = CombatManager.Instance.GetFighters(true);
            // Unlike Enter, these handlers check only the count of player fighters and ignore
            // explore mode and dead fighters.
            if (playerFighters.Length > 0)
            {
                toCombatButton.interactable = true;
                arButton.interactable = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnFighterRemoved(AbstractFighter _fighter, bool _isPlayer)
        {
            RecalculateDifficultyBar();
            var playerFighters = CombatManager.Instance.GetFighters(true);
            if (playerFighters.Length == 0)
            {
                toCombatButton.interactable = false;
                arButton.interactable = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecalculateDifficultyBar()
        {
            int enemyPower, playerPower;

            // The bar is activated on every recalculation, even when it is toggled off below.
            difficultybar.gameObject.SetActive(true);
            enemyPower = CombatManager.Instance.GetCombatPower();
            playerPower = 0;

            foreach (AbstractFighter abstractFighter in CombatManager.Instance.GetFighters(true, FighterTypes.ALL))
            {
                // Player power is the sum of GetPower(false) over all the player's fighters of
                // every type.
                playerPower += abstractFighter.MyStats.GetPower(false);
            }

            // When player power is zero, the bar is toggled off but UpdateBar still receives
            // float.MaxValue instead of a computed multiplier.
            float xpMultiplier = float.MaxValue;
            if (playerPower != 0)
            {
                difficultybar.Toggle(true);
                xpMultiplier = MatchsFactory.Instance.GetXpMultiplierBasedOnDifficulty(enemyPower, playerPower, CombatManager.Instance.BaseMatch);
            }
            else
            {
                difficultybar.Toggle(false);
            }
            difficultybar.UpdateBar(xpMultiplier);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableARButtonIfPossible()
        {
            MatchTypes matchType = CombatManager.Instance.MatchSnapshot.type;
            bool gameModeCanStartAr = matchType == MatchTypes.MISSION || matchType == MatchTypes.CHALLENGE;
            MatchMode matchMode = CombatManager.Instance.MatchSnapshot.mode;
            bool arEnabled = matchMode == MatchMode.PVP || matchMode == MatchMode.RANDOM;

            // All three conditions must hold: PVP or RANDOM mode, a MISSION or CHALLENGE match,
            // and device support. This only ever shows the button. Init and Exit are what hide it.
            if (arEnabled &&
                gameModeCanStartAr &&
                ElmeNex.ARController.IsSupported())
            {
                arButton.gameObject.SetActive(true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToCombatButton_OnClickEvent(GameObject _source)
        {
            // If CombatManager refuses to start, the click does nothing and the state stays as it
            // is.
            if (!CombatManager.Instance.CanStartCombat())
            {
                return;
            }

            // Rounds after the first, unless they are retries, go to power-up selection first. The
            // first round and retries start combat directly.
            if (CombatManager.Instance.RoundIndex > 0 && !CombatManager.Instance.IsRoundRetry)
            {
                CombatManager.Instance.GoToSelectPowerUpState();
                return;
            }
            else
            {
                myOwner.StartCombat(false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RecordCombatButton_OnClickEvent(GameObject _source)
        {
            // The clicked object is hidden and the handler removed, so a second click cannot start
            // another recording during this stay in the state.
            _source.SetActive(false);
            recordCombatButton.OnClickEvent -= RecordCombatButton_OnClickEvent;
            RecordVideoManager.Instance.StartRecord();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ArButton_OnClickEvent(GameObject _source)
        {
            // Starts AR with a null argument. The state is left to whatever ArFsm does next.
            ArFsm.Instance.StartAr(null);
        }
    }

    [System.Serializable]
    public partial class ExploringState : FSMState
    {
        /// <summary>
        /// Set in Init by casting the owner, and used to reach the placement state when payment
        /// succeeds.
        /// </summary>
        private NewCombatHud myOwner;
        public GFFMultiResourceButton toCombatButtonWithCosts;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Init()
        {
            base.Init();
            myOwner = owner as NewCombatHud;
            toCombatButtonWithCosts.gameObject.SetActive(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Enter(System.Collections.Hashtable _parameters)
        {
            base.Enter(_parameters);
            toCombatButtonWithCosts.gameObject.SetActive(true);
            GFFResourcesCollection[] combatCosts = CombatManager.Instance.MatchSnapshot.costs;
            // The combat costs come from the match snapshot. "TO_COMBAT" is passed as the label
            // key, and PayButtonHandler receives whether the payment went through.
            toCombatButtonWithCosts.Initialize(combatCosts, 0, PayButtonHandler, "TO_COMBAT", null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            toCombatButtonWithCosts.gameObject.SetActive(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PayButtonHandler(bool _paid)
        {
            if (_paid)
            {
                // A successful payment outside explore mode does nothing here.
                if (CombatManager.Instance.ExploreMode)
                {
                    // Explore mode is cleared before the state change because
                    // PlaceFightersState.Enter reads it to decide whether to disable the buttons
                    // when no fighters are alive.
                    CombatManager.Instance.ExploreMode = false;
                    ChangeState(myOwner.placeFightersState);
                }
            }
            else
            {
                // A failed payment shows the localized error only while still in explore mode.
                // Otherwise it is ignored.
                if (CombatManager.Instance.ExploreMode)
                {
                    ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("NEED_RESOURCES_COMBAT_ERROR"), true);
                }
            }
        }
    }

    [Serializable]
    public partial class MultiplayerEventConfigState : BasePlaceFightersState
    {
    }

}
