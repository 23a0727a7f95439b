/*
 * Holds the combat HUD's state-machine states for replays, round transitions, power-up selection
 * and an idle state. NextRoundState and SelectPowerUpState cache the owning HUD in Init, then show
 * or hide owner UI in Enter and hide it again in Exit, so Init must run before Enter. The replay
 * handlers look up a fighter's world marker and set its level: 1 when the fighter's turn step
 * starts, 0.5 when it ends. SelectPowerUpState subscribes to the power-up window's combat button
 * on Enter and unsubscribes on Exit, so each entry adds exactly one handler.
 */
using UnityEngine;
using System.Collections;
using static FSM;

public partial class NewCombatHud : MonoBehaviour
{
#region States
    public partial class ReplayState : FSMState
    {
        private void HandleOnTurnStepStarts(ITurnTarget _target)
        {
            // A null target returns early, so no marker is looked up.
            if (_target == null)
            {
                return;
            }
            AbstractFighter fighter = _target as AbstractFighter;
            FighterWorldMarker marker = myOwner.GetFighterMarker(fighter, false);
            if (marker != null)
            {
                // Marks the acting fighter at full level 1; the step-end handler lowers it to 0.5.
                marker.DefaultMarker(1f);
            }
        }

        private void HandleOnTurnStepEnds(ITurnTarget _target)
        {
            if (_target == null)
            {
                return;
            }
            AbstractFighter fighter = _target as AbstractFighter;
            FighterWorldMarker marker = myOwner.GetFighterMarker(fighter, false);
            if (marker == null)
            {
                return;
            }
            // Dead fighters skip the dimming, so their marker keeps whatever state it was last
            // given.
            if (!fighter.IsDead())
            {
                marker.DefaultMarker(0.5f);
            }
        }

        private void Fighter_OnConditionAdded(ConditionController _condition, int _quantity)
        {
            // If no feedback element is created, the condition gets no listeners and nothing else
            // happens.
            var uiFeedback = myOwner.CreateDamageConditionUiFeedback(_condition, _condition.GetTime(), true);
            if (uiFeedback == null)
            {
                return;
            }
            // Both lambdas capture this feedback element: updates pass the condition's new time,
            // and removal refreshes it with a time of 0.
            _condition.OnUpdated += (_condition1, _added) => uiFeedback.Refresh(_condition1.GetTime(), _added, false);
            _condition.OnRemoved += (_condition2) => uiFeedback.Refresh(0f, false, false);
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            myOwner.ToggleSpeedButton(false);
            myOwner.ToggleAutoButton(false);
            // Exit hides the speed and auto buttons along with the replay panel.
            replayPanel.gameObject.SetActive(false);
        }
    }

    [System.Serializable]
    public partial class NextRoundState : FSMState
    {
        private NewCombatHud myOwner;
        public NextRoundAnimatedUI nextRoundAnimatedUI;

        public NextRoundState() {}

        public override void Init()
        {
            base.Init();
            myOwner = owner as NewCombatHud;
            // The round banner starts hidden and is only played from Enter.
            nextRoundAnimatedUI.Toggle(false);
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            int roundIndex = CombatManager.Instance.RoundIndex;
            bool gameOver = CombatManager.Instance.nextRoundState.GameOver;
            // When the game is over, the round animation and skill points are skipped, but the
            // combat mode logo and match info below are still shown.
            if (!gameOver)
            {
                nextRoundAnimatedUI.NextRoundAnimation(roundIndex);
                myOwner.skillPointsParent.gameObject.SetActive(true);
            }
            myOwner.introState.ToggleCombatModeLogo(true);
            myOwner.introState.comabtModeInfo.Initialize(CombatManager.Instance.MatchSnapshot, true, CombatManager.Instance.ChainedMatch, CombatManager.Instance.MatchSnapshot.stageIndex);
            // The speed toggle is switched off at the start of each round.
            myOwner.speedButtonToggle.ToggleOff();
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            myOwner.skillPointsParent.gameObject.SetActive(false);
            return;
        }
    }

    [System.Serializable]
    public partial class SelectPowerUpState : FSMState
    {
        private NewCombatHud myOwner;

        public SelectPowerUpState() {}

        public override void Init()
        {
            base.Init();
            myOwner = owner as NewCombatHud;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);
            myOwner.skillPointsParent.gameObject.SetActive(true);
            myOwner.hardCoinsBar.gameObject.SetActive(true);
            // Exit removes this handler again, so entering repeatedly does not stack duplicate
            // subscriptions.
            myOwner.selectPowerUpWindow.OnCombatButtonClicked += MyOwner_selectPowerUpWindow_OnCombatButtonClicked;
            CombatPowerUpManager combatPowerUpManager = CombatManager.Instance.GetComponent<CombatPowerUpManager>();
            // The window is opened with the combat manager's power-up component and the current
            // round index.
            myOwner.selectPowerUpWindow.Open(combatPowerUpManager, CombatManager.Instance.RoundIndex);
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
            myOwner.skillPointsParent.gameObject.SetActive(false);
            myOwner.hardCoinsBar.gameObject.SetActive(false);
            myOwner.selectPowerUpWindow.OnCombatButtonClicked -= MyOwner_selectPowerUpWindow_OnCombatButtonClicked;
        }

        private void MyOwner_selectPowerUpWindow_OnCombatButtonClicked()
        {
            // The window is closed before combat starts; StartCombat gets false.
            myOwner.selectPowerUpWindow.Close();
            myOwner.StartCombat(false);
        }
    }
    
    [System.Serializable]
    public class EmptyState : FSMState
    {
        /// <summary>
        /// Adds nothing to the base state: Init only calls the base, so entering this state changes
        /// no HUD elements.
        /// </summary>
        public EmptyState() {} 

        public override void Init()
        {
            base.Init();
        }
    }
#endregion
}
