/*
 * Animator state hook with an empty exit callback, so leaving this state has no effect.
 */
using UnityEngine;

public class StateOutDoor : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
