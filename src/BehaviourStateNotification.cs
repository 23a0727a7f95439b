/*
 * Relays animator state callbacks to listeners through static events that every instance shares,
 * each tagged with the configured stateName and the Animator. onCustomTime fires at most once
 * between exits, guarded by alreadyNotified.
 */
using System;
using UnityEngine;

public class BehaviourStateNotification : StateMachineBehaviour
{
	public static event Action<string, Animator> onCustomTime;

	public static event Action<string, Animator> onStateEnter;

	public static event Action<string, Animator> onStateMachineExit;

	[Range(0f, 1f)]
	public float notifyInNormalizedTime;

	public bool notifyOnExitForSecurity;

	public string stateName;

	private bool alreadyNotified;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (onStateEnter != null)
		{
			onStateEnter(stateName, animator);
		}
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The comparison is strict, so a threshold of 0 still needs some playback before it fires.
		if (!alreadyNotified && stateInfo.normalizedTime > notifyInNormalizedTime && onCustomTime != null)
		{
			alreadyNotified = true;
			onCustomTime(stateName, animator);
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// If the state ends before the threshold is passed, notifyOnExitForSecurity still delivers
		// onCustomTime once.
		if (!alreadyNotified && notifyOnExitForSecurity)
		{
			if (onCustomTime != null)
			{
				onCustomTime(stateName, animator);
			}
		}
		// Reset so the next visit to the state can notify again.
		alreadyNotified = false;
	}

	public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
	{
		if (onStateMachineExit != null)
		{
			onStateMachineExit(stateName, animator);
		}
	}
}
