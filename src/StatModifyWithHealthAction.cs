/*
 * Scales one fighter stat by a factor that follows the executer's missing health and reapplies it
 * whenever life changes. The curve is sampled at one minus the life fraction, scaled by the action
 * value and offset by 1. The applied factor is kept so it can be undone by applying its reciprocal
 * before a new factor goes on or the action is removed. Dropping to zero life ends the action.
 */
using UnityEngine;

public class StatModifyWithHealthAction : PassiveActionController {
    public FighterStatSO stat;
    public AnimationCurve inverseMultiplierForHealth = new AnimationCurve();
    /// <summary>
    /// Factor currently applied to the stat; 0 means none is applied, which the undo steps check
    /// before applying 1/currentValue.
    /// </summary>
    private float currentValue;


    public override void InitializeAction(ActionController.SerializableAction _action, int level, AbstractFighter _executer, AbstractFighter _target, Vector3 _targetPosition = default(Vector3))
    {
        base.InitializeAction(_action, level, _executer, _target, _targetPosition);
    }


    public override void StartExecutingAction(System.Action _callback)
    {
        base.StartExecutingAction(_callback);

        Executer.MyLifeModule.OnLifeChange += HandleOnLifeChange;

        if (!refreshed)
        {
            UpdateStats(Executer.MyLifeModule.GetCurrentLife(), Executer.MyLifeModule.maxLife);
        }

    }

    protected override void RemoveAction(bool _manual, bool _autoDestroy = true)
    {
        if (currentValue != 0)
        {
            Executer.MyStats.ModifyStat(stat.statType, 1f / currentValue, false, false);
            currentValue = 0;
        }
        base.RemoveAction(_manual, _autoDestroy);
        Executer.MyLifeModule.OnLifeChange -= HandleOnLifeChange;
    }

    void HandleOnLifeChange(LifeModule _who, float _currentLife, float _previous, float _percentage)
    {

        if (_currentLife <= 0)
        {
            EndAction();
            return;
        }

        float _previousStatValue = CalculateValue(_previous);
        float _currentStatValue = CalculateValue(_currentLife);

        // Skips the update when the curve gives the same factor for both life values, so the stat
        // is only reapplied on an actual change.
        if (_previousStatValue == _currentStatValue)
            return;


        bool _increment = _currentLife < _previous;

        Refresh(_increment);
        UpdateStats(_currentLife, _previous);
    }

    private void UpdateStats(float _currentLife, float _previous)
    {
        if (currentValue != 0)
        {
            Executer.MyStats.ModifyStat(stat.statType, 1f / currentValue, false, false);
        }


        currentValue = CalculateValue(_currentLife);
        Executer.MyStats.ModifyStat(stat.statType, currentValue, false, false);

       
    }

    private float CalculateValue(float _life)
    {
        float _max = Executer.MyLifeModule.maxLife;
        float _normalizedLife = _life / _max;
        _normalizedLife = 1 - _normalizedLife;

        float _multiplier =  inverseMultiplierForHealth.Evaluate(_normalizedLife);

        // Example: at 25 of 100 life the curve is sampled at 0.75; if it returns 0.5 and the
        // action value is 0.4, the factor is 0.5 * 0.4 + 1 = 1.2.
        float _result = _multiplier * Action.value + 1;

        return _result;
    }

    public override string GetReadableEffect(bool _positive)
    {
        return (CalculateValue(Executer.MyLifeModule.GetCurrentLife()) - 1).ToString();
    }

}
