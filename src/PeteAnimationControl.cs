/*
 * Drives Pete's tap animation speed and an idle timer that shows a balloon when the player stops
 * tapping. SetTapAnimation stops the timer when taps arrive. It restarts the timer from zero when
 * taps fall to zero, unless a tutorial is showing. If a tutorial is showing when Start runs, the
 * first start is deferred through TutorialManager.AddInvoke.
 */
using UnityEngine;

public class PeteAnimationControl : Singleton<PeteAnimationControl>
{
    public Animator anim;
    bool isStartCount = false;
    bool isShowDialogue = false;
    float cntTime = 0f;

    // Use this for initialization
    void Start()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        if (Singleton<TutorialManager>.Instance.IsShowingTutorial)
        {
            Singleton<TutorialManager>.Instance.AddInvoke(StartCntTap);
        }
        else
        {
            StartCntTap();
        }
    }

    void Update()
    {
        if (isStartCount)
        {
            cntTime += Time.deltaTime;
            // Cycles every 15 seconds of idle: the balloon fires once at 10, the flag clears at 15
            // and 15 is subtracted. So it fires again at 25, 40 and so on.
            if (cntTime >= 15f)
            {
                isShowDialogue = false;
                cntTime -= 15f;
            }
            else if (cntTime >= 10)
            {
                if (!isShowDialogue)
                {
                    Singleton<AnimationController>.Instance.CheckAndShowPeteIdleBalloon();
                }
                isShowDialogue = true;
            }
        }
    }

    public void SetTapAnimation(float _tapPerSec)
    {
        if (_tapPerSec == 0 && !isStartCount && !Singleton<TutorialManager>.Instance.IsShowingTutorial)
        {
            StartCntTap();
        }
        else if (_tapPerSec > 0)
        {
            if (isShowDialogue)
            {
                Singleton<BalloonController>.Instance.balloonPete.CheckToStopDialogue();
            }
            isStartCount = false;
        }
        // Applied on every call, including negative rates that match neither branch above.
        anim.SetFloat("Speed", _tapPerSec);
        Singleton<ImageSwitchForUpgrade>.Instance.SetPeteConsoleSpeed(_tapPerSec);
    }

    void StartCntTap()
    {
        cntTime = 0f;
        isShowDialogue = false;
        isStartCount = true;
    }
}
