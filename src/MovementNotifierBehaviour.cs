/*
 * Raises one static event, shared by every instance, with the GameObject of any animator entering
 * a state machine that carries this behaviour.
 */
using UnityEngine;

public class MovementNotifierBehaviour : StateMachineBehaviour
{
	public delegate void OnStateMachineEnterHandler(GameObject _fighter);

	public static event OnStateMachineEnterHandler OnStateMachineEnterEvent;

	public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
	{
		if (OnStateMachineEnterEvent != null)
		{
			OnStateMachineEnterEvent(animator.gameObject);
		}
	}
}
