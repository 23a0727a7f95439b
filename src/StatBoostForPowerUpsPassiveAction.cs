/*
 * Passive action that ends itself as soon as the target's life module reports a kill or the combat
 * manager enters its last-death state. Its readable effect is the value of the first stat modifier
 * of the skill, shown as an offset for multiplicative modifiers.
 */
using UnityEngine;
public class StatBoostForPowerUpsPassiveAction : PassiveActionController {
	
	public override void StartExecutingAction(System.Action _callback ) {
		base.StartExecutingAction( _callback );				
		CombatManager.Instance.OnLastDeathState += OnLastDeath;
		Target.MyLifeModule.OnKill += Target_MyLifeModule_OnKill1;		

	}

    private void OnDestroy()
    {
		if (CombatManager.Instance != null)
		{
			CombatManager.Instance.OnLastDeathState -= OnLastDeath;
		}
    }
    protected override void EndAction() {
      
        base.EndAction();
        Target.MyLifeModule.OnKill -= Target_MyLifeModule_OnKill1;
    }


    void Target_MyLifeModule_OnKill1 (GameObject _who)
    {
        EndAction();
    }


    void OnLastDeath (bool _gameOver, bool _surrender, bool _moreRounds)
	{
		EndAction();
    }

    public override string GetReadableEffect(bool _positive)
    {
		return GetValue (_positive).ToString ();
	}

	private float GetValue(bool _positive){

		FighterStatModifierSO.SerializableFighterStatModifier _modifier;
		float _value = 0;
		if (_positive) {
            _modifier = PassiveSkillSO.GetStatsModifiers(0)[0];

			if (_modifier.isAdditive)
				_value = _modifier.baseValue;
			else {
				// Multiplicative modifiers hold factors, so a base value of 1.25 reads as 0.25; a
				// non-positive request skips the lookup and yields 0.
				_value = _modifier.baseValue-1;
			}
		}

		return _value;
	}

}
