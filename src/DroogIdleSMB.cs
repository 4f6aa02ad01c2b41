/*
 * Resets the animator's IdleIndex integer to 0 each time this sub-state machine is entered.
 */
using UnityEngine;

public class DroogIdleSMB : StateMachineBehaviour {

    public override void OnStateMachineEnter (Animator animator, int stateMachinePathHash) {
        animator.SetInteger ("IdleIndex", 0);
    }
}
