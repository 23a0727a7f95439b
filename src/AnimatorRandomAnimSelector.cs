/*
 * Picks a random idle variant when the state machine is entered and writes it to the Animator.
 */
using UnityEngine;
using UnityEngine;
public class AnimatorRandomAnimSelector : StateMachineBehaviour
{
    public int numberOfAnimations;
    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        // The integer Random.Range excludes its max, so the +1 gives 1..numberOfAnimations
        // inclusive.
        int newState = Random.Range(1, numberOfAnimations + 1);
        animator.SetInteger("IdleState", newState);
    }
}
