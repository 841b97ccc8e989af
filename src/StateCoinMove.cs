using UnityEngine;

/// <summary>
/// Picks a random coin path each time the state is entered.
/// </summary>
public class StateCoinMove : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsPlay", false);
        // The integer form of Range gives 0 to 9, so the animator needs a branch for Path values 0
        // to 9.
        int random = Random.Range(0, 10);
        animator.SetInteger("Path", random);
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
