/*
 * Clears the SpriteFront animator parameter whenever this state is exited, whichever transition
 * leaves it.
 */
using UnityEngine;

public class StateInStore : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("SpriteFront", false);
    }
}
