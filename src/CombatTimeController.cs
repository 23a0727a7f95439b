/*
 * Drives Unity's global Time.timeScale from four combat time states. Callers request a state with
 * ChangeToState or Pause, and ChangeState saves the previous state in lastState. It then maps the
 * new state to a scale that is either applied at once or eased in Update through targetTimeScale
 * and changeTimeScaleSmoothly. Restore switches back to lastState, and blockTimeChanges makes
 * ChangeState ignore every request until it is cleared.
 */
using UnityEngine;
using DG.Tweening;

public partial class CombatTimeController : MonoBehaviour {
    private static readonly float TIMESCALE_CHANGE_SPEED;

    public bool blockTimeChanges;
    public bool changeTimeScaleSmoothly;
    /// <summary>
    /// State that was active before the latest accepted change; Restore switches back to it.
    /// </summary>
    public CombatTimeControllerStates lastState;
    public bool restoreAlreadyDone;
    public float targetTimeScale;

    public enum CombatTimeControllerStates { NORMAL, TACTIC_VIEW, PAUSE, X2 }

    
    public CombatTimeControllerStates CurrentState { get; private set; }
    private static readonly float TACTIC_VIEW_MULTIPLIER;
    private static readonly float X2_MULTIPLIER;

    /// <summary>
    /// Resulting scales: TACTIC_VIEW 0.3, X2 2, NORMAL 1, PAUSE 0; easing moves 2 scale units per
    /// unscaled second.
    /// </summary>
    static CombatTimeController()
    {
        X2_MULTIPLIER = 2;
        TACTIC_VIEW_MULTIPLIER = 0.3f;
        TIMESCALE_CHANGE_SPEED = 2;
    }

    private void Awake()
    {
        // CurrentState already defaults to NORMAL, the enum's first value, so ChangeState returns
        // at its equality check and Time.timeScale is left as it is.
        ChangeToState(CombatTimeControllerStates.NORMAL);
    }

    private void Update()
    {
        if (changeTimeScaleSmoothly)
        {
            // Moves at most unscaledDeltaTime * 2 per frame, e.g. 0.04 at an unscaledDeltaTime of 0.02; the 0.01
            // snap below ends the easing exactly on target.
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, targetTimeScale, Time.unscaledDeltaTime * TIMESCALE_CHANGE_SPEED);
            if (Mathf.Abs(Time.timeScale - targetTimeScale) < 0.01f)
            {
                Time.timeScale = targetTimeScale;
                changeTimeScaleSmoothly = false;
            }
        }
    }

    #region Control methods

    private void ChangeState(CombatTimeControllerStates _stateToChange, bool _instant)
    {
        // Repeating the current state leaves lastState untouched, so Restore still goes back to
        // the older state.
        if (_stateToChange == CurrentState)
            return;            
        
        if (blockTimeChanges) 
            return;

        lastState = CurrentState;
        CurrentState = _stateToChange;

        switch (_stateToChange)
        {
            case CombatTimeControllerStates.TACTIC_VIEW:
                SetTimeScale(TACTIC_VIEW_MULTIPLIER, _instant);
                break;

            case CombatTimeControllerStates.PAUSE:
                SetTimeScale(0, _instant);
                break;

            case CombatTimeControllerStates.NORMAL:
                SetTimeScale(1, _instant);
                break;

            case CombatTimeControllerStates.X2:
                SetTimeScale(X2_MULTIPLIER, _instant);
                break;
        }
    }

    public void Restore(bool _instant = true)
    {
        // Restore acts once per ChangeToState or pause; later calls do nothing until a new state is
        // requested.
        if (!restoreAlreadyDone)
        {
            restoreAlreadyDone = true;
            ChangeState(lastState, _instant);
        }
    }

    public void ChangeToState(CombatTimeControllerStates _stateToChange, bool _instant = true)
    {
        restoreAlreadyDone = false;
        ChangeState(_stateToChange, _instant);
    }

    public void SlowmoHit(float _timeReduction, float _slomwmoTime)
    {
    }

    public void BlockTimeChanges(bool _block)
    {
        blockTimeChanges = _block;
    }

    public void GuaranteeNormalTimeAndBlock()
    {
        // The order matters: the switch runs before the block takes effect, and in the reverse
        // order ChangeState would return early.
        ChangeState(CombatTimeControllerStates.NORMAL, true);
        BlockTimeChanges(true);
    }

    /// <summary>
    /// Example: from NORMAL, ChangeToState(X2) sets the scale to 2; Pause(true) saves X2 in
    /// lastState and sets 0; Pause(false) restores X2.
    /// </summary>
    public void Pause(bool _pause)
    {
        if (_pause)
        {
            // Re-arms Restore so that unpausing can return to the state held before the pause.
            restoreAlreadyDone = false;
            ChangeState(CombatTimeControllerStates.PAUSE, true);
        }
        else
        {
            Restore();
        }
    }

    public CombatTimeControllerStates GetCurrentState()
    {
        return CurrentState;
    }

    #endregion

    #region Utils

    private void SetTimeScale(float _targetTimeScale, bool _instant)
    {
        if (_instant)
        {
            Time.timeScale = _targetTimeScale;
        } else
        {
            // Update eases toward this value using unscaled time, so the easing still advances
            // while the scale is 0.
            targetTimeScale = _targetTimeScale;
            changeTimeScaleSmoothly = true;
        }
    }
    #endregion
}
