using UnityEngine;

/// <summary>
/// Customers, the front door and Pete's talk: animator flags and Pete's balloon lines.
/// </summary>
public class AnimationController : Singleton<AnimationController>
{
    public Animator customerAnim;
    public Animator doorAnim;

    /// <summary>
    /// Set while the tap bonus runs: customers skip their talk and Pete says nothing.
    /// </summary>
    bool isSkipTalk;

    public void SkipTalk()
    {
        isSkipTalk = true;
        customerAnim.SetBool("SkipTalk", true);
    }

    public void StopSkipTalk()
    {
        isSkipTalk = false;
        customerAnim.SetBool("SkipTalk", false);
    }

    public void SetDoorLV(int lv)
    {
        doorAnim.SetInteger("LV", lv);
    }

    public void OpenFrontDoor()
    {
        doorAnim.SetBool("Open", true);
    }

    public void CloseFrontDoor()
    {
        doorAnim.SetBool("Open", false);
    }

    public void StateTalkIn()
    {
        if (!isSkipTalk)
        {
            ShowPete("BalloonTalk");
        }
    }

    public void StateTalkOut()
    {
        Singleton<BalloonController>.Instance.balloonPete.CheckToStopDialogue();
    }

    public void CheckAndShowPeteIdleBalloon()
    {
        if (!isSkipTalk)
        {
            ShowPete("BalloonIdle");
        }
    }

    public void CheckAndShowCoinBlastBalloon()
    {
        if (!isSkipTalk)
        {
            ShowPete("BalloonCoinBlast");
        }
    }

    void ShowPete(string key)
    {
        Singleton<BalloonController>.Instance.balloonPete.ShowText(TextManager.GetText(key));
    }
}
