/*
 * Decides whether a fighter can be interrupted or can start a skill, using its current FSM state,
 * its action controllers and the grid cell it stands on. It also keeps the active and passive
 * skill lists and builds a per-fighter animator override that maps each active skill to a "SkillN"
 * slot. Consumable stat points are kept per StatType, with cripple halving and a floor of zero.
 * State changes go through Fsm.ChangeState with string-keyed Hashtable parameters, and the nested
 * state classes share owner setup and replay tick counting.
 */
using Settworks.Hexagons;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine; 
using UnityEngine.EventSystems;



public abstract partial class AbstractFighter : MonoBehaviour, ITurnTarget
{
	public static string seedID = "AbstractFighter";
	public static string HEAD_TRANSFORM_NAME = "Head";
	/// <summary>
	/// Cap used by GetActiveSkillIndex; skills past this position share the last slot index.
	/// </summary>
	public static int MAX_ACTIVE_SKILLS = 4;
	public static float SNAP_OFFSET_WHEN_WALL_BORDER = 3.5f;
	public static int IDLE_TAG_HASH = Animator.StringToHash("IdleAnimationStateTag");
	/// <summary>
	/// Fallback Resources path and clip name, used when a skill has no clip configured for this
	/// fighter type or for ALL.
	/// </summary>
	public static string DEFAULT_SKILL_ANIMATION_FILE = "Sword_Habilities_Animations";
	public static string DEFAULT_SKILL_ANIMATION_CLIP_NAME = "Skills_General_Invoque_Tactic";
	public static int totalPlayerFightersInitialized = 0;
	public static int totalEnemyFightersInitialized = 0;

	/// <summary>
	/// Determina si se le puede hacer una interrupcion a este personaje en este momento
	/// </summary>
	/// <returns></returns>
	public bool CanBeInterrupted()
	{
		bool executingSkillActionde = IsExecutingASkill();
		bool canBeInterruptedByExecutingAction;
		if (executingSkillActionde)
		{
			// While a skill runs, a missing action controller counts as interruptible; otherwise
			// the controller decides.
			canBeInterruptedByExecutingAction = executeManualAction.ActionController == null || executeManualAction.ActionController.CanBeInterrupted();
		}
		else
		{
			canBeInterruptedByExecutingAction = false;
		}

		bool isMoving = Fsm.GetCurrentState() == movingState;
		bool canBeInterruptedByMoveAction = false;
		if (movingState.MovingActionController != null)
		{
			canBeInterruptedByMoveAction = movingState.MovingActionController.CanBeInterrupted();
		}
		else
		{
			canBeInterruptedByMoveAction = false;
		}

		// Grounded only blocks interruption while groundedState has not flagged GroundHit.
		bool grounded = IsGrounded() && ! groundedState.GroundHit;

		// evita se enganchen dos personajes en la misma celda cuando no deberian:
		bool blockedByCell = false;
		// Only a pushed fighter is checked against its cell: a cell that cannot hold it, or that
		// it cannot access, blocks interruption.
		if (Fsm.GetCurrentState() == pushedState)
		{
			GFFGridCell cell = MyGrid.GetCell(GetPoint());
			if(cell != null)
			{
				blockedByCell = ! cell.CanStay || ! cell.IsAccessible(this);
			}
		}

		// Checks run in order: running skill, movement, grounded or skill-lock, then cell. For
		// example, a moving fighter whose MovingActionController is null returns false here.
		if (executingSkillActionde && !canBeInterruptedByExecutingAction)
		{
			return false;
		}

		if (isMoving && !canBeInterruptedByMoveAction)
		{
			return false;
		}

		if (grounded || TargetOfSkillLock)
		{
			return false;
		}

		return ! blockedByCell;
	}

	/// <summary>
	/// _passive picks the target list, and a skill already in that list is not added twice.
	/// </summary>
	public void AddSkill(SkillScriptableObject _skill, bool _passive)
	{
		if (_passive)
		{
			PassiveSkillSO passiveSkill = _skill as PassiveSkillSO;
			if(! passiveSkills.Contains(passiveSkill))
			{
				passiveSkills.Add(passiveSkill);
            }
		}
		else
		{
			ActiveSkillSO activeSkill = _skill as ActiveSkillSO;
			if (! activeSkills.Contains(activeSkill) )
			{
				activeSkills.Add(activeSkill);
            }
        }
	}

    /// <summary>
    /// IndexOf gives -1 for an unknown skill, and that value is returned unchanged. Positions at or
    /// past the cap collapse to the last slot, so with a cap of 4, index 5 returns 3.
    /// </summary>
    public int GetActiveSkillIndex(ActiveSkillSO _skillSO)
	{
        int index = activeSkills.IndexOf(_skillSO);
        if (index >= MAX_ACTIVE_SKILLS)
        {
            index = MAX_ACTIVE_SKILLS - 1;
        }
		return index;
	}

	/// <summary>
	/// Builds a new override controller instead of editing the animator's current one. Must run
	/// after activeSkills is filled, because slot names come from list positions.
	/// </summary>
	void LoadAndConfigureSkillsAnimations()
	{
		RuntimeAnimatorController result = MyAnimator.runtimeAnimatorController;
		AnimatorOverrideController origAnimatorOC;
		AnimatorOverrideController newAnimatorOC;
		// If the current controller is already an override, its base controller is reused and its
		// existing overrides are copied by clip name, so earlier replacements survive.
		if ( (origAnimatorOC = result as AnimatorOverrideController) != null )
		{
			result = origAnimatorOC.runtimeAnimatorController;
			newAnimatorOC = new AnimatorOverrideController(); 
			newAnimatorOC.name = string.Format( "{0}_OverrideCopy" , MyAnimator.runtimeAnimatorController.name );
			newAnimatorOC.runtimeAnimatorController = result;
			List<KeyValuePair<AnimationClip ,AnimationClip>> list = new List<KeyValuePair<AnimationClip, AnimationClip> >();
			origAnimatorOC.GetOverrides(list);
			for ( int i = 0; i < list.Count; ++ i )
			{
				KeyValuePair<AnimationClip, AnimationClip> kv = list[i];
				newAnimatorOC[kv.Key.name] = list[i].Value;
			}
		}
		else
		{
			newAnimatorOC = new AnimatorOverrideController(); 
			newAnimatorOC.name = string.Format( "{0}_OverrideCopy" , MyAnimator.runtimeAnimatorController.name );
			newAnimatorOC.runtimeAnimatorController = result;
		}
		  
		for ( int i = 0; i < activeSkills.Count; ++ i )
		{
			ActiveSkillSO activeSkill = activeSkills[i];
			AnimationClip[] skillAnimations = null;
			AnimationClip actualSkillAnimation = null;
			string skillAnimationsFile = string.Empty;
			string skillClipName = string.Empty;
			ActiveSkillSO.AnimationByFighterClass[] animationsByClass = activeSkill.animationByClass;
			// An entry for this exact fighter type wins and ends the search. An ALL entry is kept
			// only as a fallback, and when several ALL entries exist the last one is used.
			for (int j = 0; j < animationsByClass.Length; j++)
			{
				ActiveSkillSO.AnimationByFighterClass animationByFighterClass = animationsByClass[j];
				if (animationByFighterClass.fighterType == type)
				{
					skillAnimationsFile = animationByFighterClass.skillAnimationsFile;
					skillClipName = animationByFighterClass.skillClipName;
					break;
				}
				else if (animationByFighterClass.fighterType == FighterTypes.ALL)
				{
					skillAnimationsFile = animationByFighterClass.skillAnimationsFile;
					skillClipName = animationByFighterClass.skillClipName;
				}
			}
			if (string.IsNullOrEmpty(skillClipName))
			{
				skillAnimationsFile = DEFAULT_SKILL_ANIMATION_FILE;
				skillClipName = DEFAULT_SKILL_ANIMATION_CLIP_NAME;
			}

			// Loads every clip at the path and picks the first whose name matches; if none
			// matches, the slot keeps its base clip.
			skillAnimations = Resources.LoadAll<AnimationClip>(skillAnimationsFile);
			for (int j = 0; j < skillAnimations.Length; ++j)
			{
				AnimationClip animationClip = skillAnimations[j];
				if (animationClip.name == skillClipName)
				{
					actualSkillAnimation = animationClip;
					break;
				}
			}

			if (actualSkillAnimation == null)
			{
				continue;
			}

			// Slot names follow list order, so the third active skill plays in "Skill2".
			newAnimatorOC["Skill" + i.ToString()] = actualSkillAnimation;
		}

		MyAnimator.runtimeAnimatorController = newAnimatorOC;
	}

	public bool IsReadyToExecuteSkill()
	{
		// Starts true when the fighter is not grounded; every later check can only clear it.
		bool ready = ! IsGrounded();

		// Moving blocks skills only when the movement is driven by a MoveThroughActionController.
		if (ready && Fsm.GetCurrentState() == movingState)
		{
			MoveThroughActionController mTAC = movingState.MovingActionController as MoveThroughActionController;
			ready = mTAC == null;
        }

		// In the pushed state the cell alone decides: no cell, or a cell that cannot be stayed in,
		// returns true. Otherwise the result is the negation of IsAccessible.
		if (ready && Fsm.GetCurrentState() == pushedState)
		{
			GFFGridCell cell = MyGrid.GetCell(GetPoint());
			if (cell == null)
			{
				return true;
			}
			if (! cell.CanStay)
			{
				return true;
			}

			return ! cell.IsAccessible(this);
		}

		return ready;
    }

	public void SkillToggleRootMotionRotation(bool toggle)
	{
		m_applyRootMotionRotation = toggle;
	}

	public void SkillToggleRootMotion(bool toggle)
	{
		m_applyRootMotion = toggle;
	}

    public void ResetConsumableStatPoints(StatType _statType)
    {
        // The balance is set to 0 directly, so the cripple halving does not apply to a reset.
        consumableStatPoints[_statType] = 0;
    }

	/// <summary>
	/// Adds _quantity, which may be negative, and returns the new balance.
	/// </summary>
	public int ModifyConsumableStatPoints(StatType _statType, int _quantity)
    {
		if(_statType == StatType.MOVEMENT_POINTS && IsConditionActive(DamageTypes.CRIPPLE))
		{
			// Cripple halves movement point changes, rounding down: +5 becomes +2 and -3 becomes
			// -2.
			_quantity = Mathf.FloorToInt(_quantity / 2f);
		}


        if (consumableStatPoints.ContainsKey(_statType))
        {
            consumableStatPoints[_statType] += _quantity;
        }
        else
        {
            // A missing stat starts from 0 before the change is applied.
            consumableStatPoints.Add(_statType, 0);
            consumableStatPoints[_statType] += _quantity;
        }
		// The balance never goes below 0, so spending 7 from a balance of 4 leaves 0.
		consumableStatPoints[_statType] = Mathf.Clamp(consumableStatPoints[_statType], 0, int.MaxValue);
        return consumableStatPoints[_statType];
    }

	public int GetConsumableStatPoints(StatType _statType)
    {
        // An unknown stat reads as 0 without being added to the dictionary.
        if (! consumableStatPoints.ContainsKey(_statType))
        {
            return 0;
        }
        return consumableStatPoints[_statType];
    }


	#region ---------------------- FSM Controller-------------------- //
	public void ChangeStateToPush(AttackResult _attackResult)
	{
		// Pushes with an angle of 0.
		ChangeStateToPush(_attackResult, 0);
	}

	public void ChangeStateToPush(AttackResult _attackResult, float _pushAngle)
	{
		this.Fsm.ChangeState(pushedState, new Hashtable {{"attackResult",_attackResult},
											{"pushAngle",_pushAngle}});
	}

	public void ChangeStateToPush(AttackResult _attackResult, HexCoord _targetCell,float _pushAngle, bool avoidRotation = false)
	{
		// The target cell is stored under the key "TargetCell", with a capital letter, unlike the
		// other keys.
		this.Fsm.ChangeState(pushedState, new Hashtable {{"attackResult",_attackResult},
															{"pushAngle",_pushAngle},
															{"avoidRotation", avoidRotation},
															{"TargetCell",_targetCell}});
	}

	public void ChangeStateSelectingTarget()
	{
		this.Fsm.ChangeState(selectingTarget, null);
	}

	public void ChangeStateSelectingTarget(HexCoord selectedPoint)
	{
		this.Fsm.ChangeState(selectingTarget, new Hashtable {{"SELECTED_POINT_PARAM",selectedPoint }});		
	}


	public void ChangeStateToFlee(AttackResult _attackResult)
	{
		this.Fsm.ChangeState(fleeState, new Hashtable {{"attackResult",_attackResult}});
	}

	public void ChangeStateToIdle()
	{
		// Idle never replaces death, so a dead fighter stays in deathState.
		if (this.Fsm.GetCurrentState() != deathState)
		{
			this.Fsm.ChangeState(idleState, null);
		}
	}

	public void ChangeStatusToGround()
	{
		this.Fsm.ChangeState(groundedState, null);
	}	

	public void ToDissapearState(bool _inmediate)
	{
		this.Fsm.ChangeState(dissapearingState, new Hashtable {{"inmediate",_inmediate}});
	}	

	public void ChangeStatusToMoving(HexCoord _point, bool _force = false)
	{
		this.Fsm.ChangeState(movingState, new Hashtable {{"selectedPoint",_point }, { "force", _force } });
	}

	public void ChangeStatusToIntro()
	{
		this.Fsm.ChangeState(introState, null);
	}

	public void ChangeStatusToSurrender()
	{
		this.Fsm.ChangeState(surrenderState, null);
	}
	#endregion

	private void OnPointerDownEventTriggered(BaseEventData data)
	{
		OnPointerDownDelegate((PointerEventData) data);
	}

	private void OnPointerUpEventTriggered(BaseEventData data)
	{
		OnPointerUpDelegate((PointerEventData) data);
	}

	/// <summary>
	/// The current delay is passed to the coroutine before it is cleared, so only the first call
	/// after the delay is set waits for it.
	/// </summary>
	private void RunDelayedStartStep()
	{
		StartCoroutine(DelayedStartStep(startStepDelayVolatil));
		startStepDelayVolatil = 0f;
	}

	[Serializable]
	public partial class AttackResult
	{

		public bool TargetWillDie()
		{
			// Damage equal to current life counts as lethal: life 10 and damage 10 gives true.
			return target.MyLifeModule.GetCurrentLife() <= damage;
		}

		public override string ToString()
		{
			// Unity rich-text colour marks the attacker: cyan for a player attacker, yellow
			// otherwise.
			return string.Format("<color="+(attacker.IsPlayer ? "cyan" : "yellow")+">[AttackResult] {0} From: {1} To:{2} Damage:{3} Succeses:{4} Pushed Cells:{5} Flee Points:{6}</color>", attackType.ToString(), attacker.name, target.name, damage.ToString(), successes.ToString(), pushedCells.ToString(), fleePoints.ToString());
		}

	}

	public partial class CombatStatistics
	{

	}

	// FSM ESTADOS
	[Serializable]
	public partial class CommonFighterState : FSM.FSMState
	{
		public override void Init()
		{
			base.Init();
			// Caches the typed owner. Init must run before Interrupt or any subclass uses myOwner.
			myOwner = owner as AbstractFighter;
		}

		public override void Enter(Hashtable _parameters)
		{
			base.Enter(_parameters);

		}

		public override void Exit (FSM.FSMState _nextState)
		{
			base.Exit (_nextState);
		}

		/// <summary>
		/// The base behaviour only stops the owner's movement rotation; states that need more
		/// override this.
		/// </summary>
		public virtual void Interrupt(ITurnTarget _who)
		{
			myOwner.FighterMovementRotation.Interrupt();
		}

		/// <summary>
		/// Advances the replay manager's tick count. States call it when their Enter work is
		/// finished, as IntroState does at the end of Enter.
		/// </summary>
		protected void EnterDone()
		{
			CombatManager.Instance.ReplayManager.IncrementTickCount(null);
        }

    }

	[Serializable]
	public class IntroState : CommonFighterState
	{
		public override void Enter (Hashtable _parameters)
		{
			base.Enter (_parameters);
			// Snapping to a desired position is turned off for the whole intro.
			myOwner.ToggleSnapToDesiredPosition(false, Vector3.zero);

			EnterDone();
		}

		public override void Exit (FSM.FSMState _nextState)
		{
			base.Exit (_nextState);
		}
	}

	public partial class IdleState : CommonFighterState
	{

	}

	public event ConditionControllerHandler OnConditionRemoved;

}
