/*
 * Keeps the front door open exactly while this state runs: entering calls OpenFrontDoor and
 * exiting calls CloseFrontDoor on AnimationController.
 */
using UnityEngine;

public class StateOpenFrontDoor : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Singleton<AnimationController>.Instance.OpenFrontDoor();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Singleton<AnimationController>.Instance.CloseFrontDoor();
    }
}
