/*
 * Forwards entry into this animator state to AnimationController.StateTalkIn.
 */
using UnityEngine;

public class StateTalkIn : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Singleton<AnimationController>.Instance.StateTalkIn();
    }
}
