/*
 * Relays animation events to gameplay code by two routes: C# events that stay subscribed, and
 * per-kind lists of one-shot Action callbacks. The public notify methods with a list behind them
 * run the list, clear it, then raise the matching event. The float and object notifies only raise
 * their event. Awake caches the Animator that MeasureTimeBetweenTwoEventsInCurrentState reads to
 * find event timings in the clip now playing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationNotifier : MonoBehaviour
{
	public delegate void AnimationNotifyHandler();

	public delegate void AnimationNotifyHandlerWithFloat(float option);

	/// <summary>
	/// ShoutEvent and SkillFxEvent pass on whatever object argument the event supplies, whatever
	/// its type.
	/// </summary>
	public delegate void AnimationNotifyHandlerWithObject(UnityEngine.Object _audioClip);

	public delegate void AnimationNotifierHandlerWithColliderArray(Collider[] collider);

	public event AnimationNotifyHandler OnHit;

	public event AnimationNotifyHandler OnDummyHit;

	public event AnimationNotifyHandler OnSkillHit;

	public event AnimationNotifyHandler OnDummyBlock;

	public event AnimationNotifyHandler OnBlock;

	public event AnimationNotifyHandler OnHitGround;

	public event AnimationNotifyHandlerWithFloat OnHeavyHitFloor;

	public event AnimationNotifyHandler OnMovementStart;

	public event AnimationNotifyHandler OnMovementEnd;

	public event AnimationNotifyHandlerWithFloat OnAttackStart;

	public event AnimationNotifyHandlerWithObject OnShout;

	public event AnimationNotifyHandler OnSkillScream;

	public event AnimationNotifyHandlerWithObject OnSkillFx;

	public event AnimationNotifyHandler OnDodge;

	public event AnimationNotifyHandler OnTaunt;

	public event AnimationNotifyHandler OnJump;

	public event AnimationNotifyHandler OnStandUp;

	public event AnimationNotifyHandler OnSkillTickIncrease;

	public event AnimationNotifyHandler OnPresentationFinishes;

	public event AnimationNotifyHandler OnWeaponFX;

	/// <summary>
	/// These lists are one-shot queues: ProcessCallbacksList empties a list after running it. A
	/// callback therefore fires on the next matching notify only, and must be registered again for
	/// later ones.
	/// </summary>
	[SerializeField]
	private List<Action> hitCallbacks = new List<Action>();

	[SerializeField]
	private List<Action> dummyHitCallbacks = new List<Action>();

	[SerializeField]
	private List<Action> skillHitCallbacks = new List<Action>();

	[SerializeField]
	private List<Action> blockCallbacks = new List<Action>();

	[SerializeField]
	private List<Action> dummyBlockCallbacks = new List<Action>();

	[SerializeField]
	private List<Action> hitGroundCallbacks = new List<Action>();

	[SerializeField]
	private List<Action> movementStartCallbacks = new List<Action>();

	[SerializeField]
	private List<Action> movementEndCallbacks = new List<Action>();

	[SerializeField]
	private List<Action> standUpCallback = new List<Action>();

	[SerializeField]
	private List<Action> skillTickIncreaseCallback = new List<Action>();

	[SerializeField]
	private List<Action> presentationFinishesCallback = new List<Action>();

	[SerializeField]
	private List<Action> weaponFXCallback = new List<Action>();

	/// <summary>
	/// Only MeasureTimeBetweenTwoEventsInCurrentState uses this, so that method needs an Animator
	/// on the same GameObject.
	/// </summary>
	private Animator myAnimator;

	private void Awake()
	{
		myAnimator = GetComponent<Animator>();
	}

	/// <summary>
	/// Registration does not check for duplicates: adding the same Action twice makes it run twice
	/// on the next hit notify.
	/// </summary>
	public void RegistreHitCallback(Action _hitCallback)
	{
		hitCallbacks.Add(_hitCallback);
	}

	public void RegistreDummyHitCallback(Action _hitCallback)
	{
		dummyHitCallbacks.Add(_hitCallback);
	}

	public void RegistreSkillHitCallback(Action _skillHitCallback)
	{
		skillHitCallbacks.Add(_skillHitCallback);
	}

	public void RegistreBlockCallback(Action _blockCallback)
	{
		blockCallbacks.Add(_blockCallback);
	}

	public void RegistreDummyBlockCallback(Action _dummyBlockCallback)
	{
		dummyBlockCallbacks.Add(_dummyBlockCallback);
	}

	public void RegistreHitGroundCallback(Action _hitGroundCallback)
	{
		hitGroundCallbacks.Add(_hitGroundCallback);
	}

	public void RegisterMovementStartCallback(Action _movementStartCallback)
	{
		movementStartCallbacks.Add(_movementStartCallback);
	}

	public void RegisterMovementEndCallback(Action _movementEndCallback)
	{
		movementEndCallbacks.Add(_movementEndCallback);
	}

	public void RegisterStandUpCallback(Action _movementEndCallback)
	{
		standUpCallback.Add(_movementEndCallback);
	}

	public void RegisterSkillTickIncrease(Action _skillTickIncreaseCallaback)
	{
		skillTickIncreaseCallback.Add(_skillTickIncreaseCallaback);
	}

	public void RegisterPresentationFinishesCallback(Action _presentationFinishesCallback)
	{
		presentationFinishesCallback.Add(_presentationFinishesCallback);
	}

	/// <summary>
	/// Drops pending one-shot callbacks without running them. Handlers subscribed to the C# events
	/// stay attached.
	/// </summary>
	public void RemoveAllCallbacks()
	{
		hitCallbacks.Clear();
		dummyHitCallbacks.Clear();
		blockCallbacks.Clear();
		dummyBlockCallbacks.Clear();
		hitGroundCallbacks.Clear();
		movementStartCallbacks.Clear();
		movementEndCallbacks.Clear();
		standUpCallback.Clear();
		skillHitCallbacks.Clear();
		skillTickIncreaseCallback.Clear();
		presentationFinishesCallback.Clear();
	}

	public void RemoveHitCallbacks()
	{
		hitCallbacks.Clear();
	}

	public void RemoveHitGroundCallbacks()
	{
		hitGroundCallbacks.Clear();
	}

	public void RemoveSkillHitCallbacks()
	{
		skillHitCallbacks.Clear();
	}

	public void AttackHitAnimationEvent()
	{
		ProcessCallbacksList(hitCallbacks, this.OnHit);
	}

	public void AttackDummyHitAnimationEvent()
	{
		ProcessCallbacksList(dummyHitCallbacks, this.OnDummyHit);
	}

	public void SkillHitAnimationEvent()
	{
		ProcessCallbacksList(skillHitCallbacks, this.OnSkillHit);
	}

	public void BlockAnimationEvent()
	{
		ProcessCallbacksList(blockCallbacks, this.OnBlock);
	}

	public void DummyBlockAnimationEvent()
	{
		ProcessCallbacksList(dummyBlockCallbacks, this.OnDummyBlock);
	}

	public void HitGroundEvent()
	{
		ProcessCallbacksList(hitGroundCallbacks, this.OnHitGround);
	}

	/// <summary>
	/// Float and object notifies have no callback list. They only forward the argument to current
	/// subscribers, which stay attached across calls.
	/// </summary>
	public void HeavyHitFloorEvent(float _option)
	{
		if (this.OnHeavyHitFloor != null)
		{
			this.OnHeavyHitFloor(_option);
		}
	}

	public void AttackStartEvent(float _value)
	{
		if (this.OnAttackStart != null)
		{
			this.OnAttackStart(_value);
		}
	}

	public void ShoutEvent(UnityEngine.Object _audioClip)
	{
		if (this.OnShout != null)
		{
			this.OnShout(_audioClip);
		}
	}

	public void SkillScreamEvent()
	{
		if (this.OnSkillScream != null)
		{
			this.OnSkillScream();
		}
	}

	public void SkillFxEvent(UnityEngine.Object _audioClip)
	{
		if (this.OnSkillFx != null)
		{
			this.OnSkillFx(_audioClip);
		}
	}

	public void JumpEvent()
	{
		if (this.OnJump != null)
		{
			this.OnJump();
		}
	}

	public void TauntEvent()
	{
		if (this.OnTaunt != null)
		{
			this.OnTaunt();
		}
	}

	public void DodgeEvent()
	{
		if (this.OnDodge != null)
		{
			this.OnDodge();
		}
	}

	public void MovementStartEvent()
	{
		ProcessCallbacksList(movementStartCallbacks, this.OnMovementStart);
	}

	public void MovementEndEvent()
	{
		ProcessCallbacksList(movementEndCallbacks, this.OnMovementEnd);
	}

	public void StandUpEvent()
	{
		ProcessCallbacksList(standUpCallback, this.OnStandUp);
	}

	public void SkillTickIncreaseEvent()
	{
		ProcessCallbacksList(skillTickIncreaseCallback, this.OnSkillTickIncrease);
	}

	public void PresentationFinish()
	{
		ProcessCallbacksList(presentationFinishesCallback, this.OnPresentationFinishes);
	}

	public void WeaponFxAnimationEvent()
	{
		ProcessCallbacksList(weaponFXCallback, this.OnWeaponFX);
	}

	/// <summary>
	/// Runs the registered callbacks in list order, then clears the list, then raises the
	/// persistent event. List callbacks always run before event subscribers.
	/// </summary>
	private void ProcessCallbacksList(List<Action> _callbacks, AnimationNotifyHandler _event)
	{
		try
		{
			for (int i = 0; i < _callbacks.Count; i++)
			{
				Action action = _callbacks[i];
				// A delegate to a static method has a null Target. Such a callback is skipped
				// here, but it is still removed by the Clear below.
				if (action.Target != null)
				{
					action();
				}
			}
			// The list is cleared only if every callback returned normally. If one throws, the
			// catch discards the exception and the remaining callbacks do not run. The list keeps
			// all its entries, so they run again on the next notify.
			_callbacks.Clear();
		}
		catch (Exception)
		{
		}
		// The event is raised whether or not a callback threw. It is raised even when the list was
		// empty.
		if (_event != null)
		{
			_event();
		}
	}

	/// <summary>
	/// Returns the time of _event2 minus the time of _event1, in seconds, in the first clip on
	/// layer 0. With no clip playing, the array is empty and indexing element 0 throws.
	/// </summary>
	public float MeasureTimeBetweenTwoEventsInCurrentState(string _event1, string _event2)
	{
		AnimatorClipInfo[] currentAnimatorClipInfo = myAnimator.GetCurrentAnimatorClipInfo(0);
		AnimationClip clip = currentAnimatorClipInfo[0].clip;
		AnimationEvent[] events = clip.events;
		// -1 marks a name that was not found, and it flows into the subtraction. With events at
		// 0.2 and 0.5 the result is 0.3. If _event2 is absent the result is -1 - 0.2 = -1.2. If
		// _event1 is absent it is 0.5 - (-1) = 1.5.
		float firstTime = -1f;
		float secondTime = -1f;
		// If a name occurs more than once, the last matching event in the array sets its time.
		for (int i = 0; i < events.Length; i++)
		{
			AnimationEvent animationEvent = events[i];
			// Events are matched on the function name the clip calls. When both names are equal,
			// only firstTime is ever set.
			if (animationEvent.functionName == _event1)
			{
				firstTime = animationEvent.time;
			}
			else
			{
				if (!(animationEvent.functionName == _event2))
				{
					continue;
				}
				secondTime = animationEvent.time;
			}
		}
		return secondTime - firstTime;
	}
}
