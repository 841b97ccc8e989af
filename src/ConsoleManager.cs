using UnityEngine;

/// <summary>
/// One of Pete's consoles; its animation runs at the tap rate.
/// </summary>
public class ConsoleManager : MonoBehaviour
{
    Animator anim;

    public void SetTapAnimation(float tapPerSec)
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        anim.SetFloat("Speed", tapPerSec);
    }
}
