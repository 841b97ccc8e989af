/*
 * Schedules the mail envelope button. After a random delay between minDelayTime and maxDelayTime
 * it animates in if an ad is ready, and otherwise reschedules. Tapping it opens MailPopupScript,
 * and WatchVideo shows the ad and records the result in watchSuccessed, which MailPopupScript
 * reads on close. During a tutorial the first scheduling waits for TutorialManager.
 */
using UnityEngine;

public class MailScript : Singleton<MailScript>
{
  public Animator animator;
  public float delayTime;

  public float minDelayTime = 60;
  public float maxDelayTime = 120;

  public GameObject openEnvelope;

  public bool watchSuccessed;

  CanvasGroup cvg;
  bool isMoveIn;
  void Start()
  {
    animator = GetComponent<Animator>();

    cvg = GetComponent<CanvasGroup>();

    if (Singleton<TutorialManager>.Instance.IsShowingTutorial)
    {
      Singleton<TutorialManager>.Instance.AddInvoke(RandomTimeAd);
    }
    else
    {
      RandomTimeAd();
    }
  }

  void CheckAd()
  {
    Debug.Log("CheckAd");
    if (NorriLix.Ad.Ready())
    {
      openEnvelope.SetActive(false);
      // The sound plays only when the group is fully visible.
      if (cvg.alpha==1) { Singleton<SoundController>.Instance.PlaySFX(SFXType.Mail); }
      isMoveIn = true;
      animator.SetTrigger("MoveIn");
    }
    else
    {
      RandomTimeAd();
    }
  }

  public void CheckAdAfterWatchVideo()
  {
    if (!NorriLix.Ad.Ready() && isMoveIn)
    {
      MoveOut();
      RandomTimeAd();
    }
  }

  public void RandomTimeAd()
  {
    // Only one pending CheckAd exists at a time; calls made while one waits keep the existing
    // delay.
    if (IsInvoking("CheckAd")) return;
    delayTime = Random.Range(minDelayTime, maxDelayTime);
    Invoke("CheckAd", delayTime);
  }

  public void MoveOut()
  {
    if (cvg.alpha == 1) { Singleton<SoundController>.Instance.PlaySFX(SFXType.Mail); }
    isMoveIn = false;
    animator.SetTrigger("MoveOut");
  }

  public void OpenPopup()
  {
    if (IsInvoking("MoveOut"))
    {
      CancelInvoke("MoveOut");
    }
    openEnvelope.SetActive(true);
    // Reset so that closing without a finished video grants nothing.
    watchSuccessed = false;
    Singleton<MailPopupScript>.Instance.OpenPopup();
  }

  public void WatchVideo()
  {
    if (NorriLix.Ad.Ready())
    {
      NorriLix.Ad.Show(OnVideoFinished);
    }
    // Rescheduling runs whether or not an ad was shown.
    RandomTimeAd();
  }

  void OnVideoFinished(bool _successed)
  {
    watchSuccessed = _successed;
    Debug.Log("OnVideoFinished: "+ _successed);
    if (_successed)
    {
      Singleton<MailPopupScript>.Instance.ShowReward();
    }
  }
}
