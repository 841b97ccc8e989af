/*
 * Forwards entry into this animator state to AnimationController.StateTalkOut.
 */
using UnityEngine;

public class StateTalkOut : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Singleton<AnimationController>.Instance.StateTalkOut();
    }
}
