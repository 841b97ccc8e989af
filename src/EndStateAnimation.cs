/*
 * Clears the animator's MoveStart flag whenever the attached state is exited.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndStateAnimation : StateMachineBehaviour {
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.SetBool("MoveStart", false);
    }
}
