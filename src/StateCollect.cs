/*
 * Animator state hook whose exit callback is empty, so leaving this state triggers nothing.
 */
using UnityEngine;

public class StateCollect : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
