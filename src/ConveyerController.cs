using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the conveyer of the current firmware switch level and runs its belts at the tap rate.
/// </summary>
public class ConveyerController : Singleton<ConveyerController>
{
    /// <summary>
    /// One conveyer per level: level n is element n-1.
    /// </summary>
    public List<GameObject> conveyerList = new List<GameObject>();
    public List<Animator> animators = new List<Animator>();

    int conveyerLV;

    public int ConveryerLV
    {
        get { return conveyerLV; }
        set
        {
            conveyerLV = value;
            for (int i = 0; i < conveyerList.Count; i++)
            {
                conveyerList[i].SetActive(i == conveyerLV - 1);
            }
        }
    }

    public void SetTapAnimation(int tapPerSec)
    {
        foreach (Animator anim in animators)
        {
            anim.SetFloat("Speed", tapPerSec);
        }
    }
}
