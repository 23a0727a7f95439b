public partial class StatsBoostAction : ActionController
{
    public bool useFixedTurns;
    public int fixedTurns;
    /// <summary>
    /// turnsCounter holds the remaining turns and is the number GetReadableEffect shows.
    /// </summary>
    protected int turnsCounter;
    /// <summary>
    /// stepsCounter holds the remaining turn steps, set to turns times the fighter count.
    /// </summary>
    protected int stepsCounter;
    /// <summary>
    /// Used to turn the remaining steps back into whole turns.
    /// </summary>
    private int originalFightersCount;

	public override void InitializeAction(SerializableAction _action, int level, AbstractFighter _executer,
		AbstractFighter _target, UnityEngine.Vector3 _targetPosition = default)
	{
		base.InitializeAction(_action, level, _executer, _target, _targetPosition);
	}

	public override void StartExecutingAction(System.Action _callback)
	{
		base.StartExecutingAction(_callback);

		TryPlayAnimHelper(this, false);
		if (!useFixedTurns)
		{
			SetCounters((int) Action.value);
		}
		else
		{
			SetCounters(fixedTurns);
		}

		TurnsManager.OnTurnStepStarts += TurnsManager_OnTurnStepStarts;

		AbstractFighter.OnKilled += AbstractFighter_OnKilled;
    }

    protected override void RemoveAction(bool _manual = false, bool _destroyAuto = true)
    {
        base.RemoveAction(_manual, _destroyAuto);

        // Only the step handler is removed here; the kill handler stays subscribed until
        // OnDestroy.
        TurnsManager.OnTurnStepStarts -= TurnsManager_OnTurnStepStarts;
    }

    void OnDestroy()
    {
        AbstractFighter.OnKilled -= AbstractFighter_OnKilled;
    }

    void AbstractFighter_OnKilled(AbstractFighter _killed)
    {
		if (_killed == Target)
		{
			EndAction();
		}
		else
		{
			// Another fighter's death removes turnsCounter steps, e.g. with 3 turns and 12 steps
			// left, 9 steps remain.
			stepsCounter -= turnsCounter;
		}
    }

    void TurnsManager_OnTurnStepStarts(ITurnTarget _target)
    {
		stepsCounter--;

		// With 4 fighters and 3 turns there are 12 steps; when stepsCounter reaches 8, ceil(8 / 4)
		// = 2 is below 3, so one turn is dropped.
		int turnsLeft = UnityEngine.Mathf.CeilToInt(stepsCounter / (float) originalFightersCount);
		if (turnsLeft < turnsCounter)
		{
			turnsCounter--;
			Refresh(false);
		}

		if (stepsCounter <= 0f)
		{
			Refresh(false);
			EndAction();
		}
    }

    public override void MergeWith(ActionController _otherAction)
    {
		base.MergeWith(_otherAction);
		TryPlayAnimHelper(this, false);
		// Merging keeps the larger of the two values rather than adding them, e.g. 2 and 3 give 3.
		int totalTurns = (int)UnityEngine.Mathf.Max(_otherAction.Action.value, Action.value);
		if (!useFixedTurns)
		{
			SetCounters(totalTurns);
		}
		else
		{
			SetCounters(fixedTurns);
		}

        Refresh(true);
    }

    public override string GetReadableEffect(bool _positive)
    {
        return turnsCounter.ToString();
    }

    void SetCounters(int _totalTurns)
    {
		turnsCounter = _totalTurns;
		// The fighter count is read only here, so deaths during the boost never change this
		// divisor.
		originalFightersCount = CombatManager.Instance.GetFighters().Length;
		stepsCounter = turnsCounter * CombatManager.Instance.GetFighters().Length;
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, UnityEngine.Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
	    StatsBoostAction action =
		    CombatManager.Instance.SkillsManager.GetActiveSkillIfExist(_executer, _target, _activeSkill) as
			    StatsBoostAction;
	    if (action != null &&
	        action.stepsCounter > 0f)
	    {
		    // Gives the AI the lowest possible weight for recasting this boost while a matching
		    // one still has steps left.
		    return int.MinValue;
	    }

	    return 0;
    }
}
