/*
 * Times the parcel button. After a random delay (30–40 s by default) it moves in, and after
 * delayMoveOut seconds it moves out and reschedules unless the player opened it. OpenPopup cancels
 * the pending move-out, moves the button out at once and opens ParcelPopupScript, which
 * reschedules through RandomTime once the reward is granted.
 */
using NorriLix;
using UnityEngine;

public class ParcelScript : Singleton<ParcelScript>
{
  public Animator animator;
  public float delayTime;

  public float minDelayTime = 30;
  public float maxDelayTime = 40;

  public float delayMoveOut = 20;

  bool isOpen = false;

  CanvasGroup cvg;
  private void Awake()
  {
    if (animator == null) {
      animator = GetComponent<Animator>();
    }
   
    cvg = GetComponent<CanvasGroup>();
  }
  void Start()
  {
    if (Singleton<TutorialManager>.Instance.IsShowingTutorial)
    {
      Singleton<TutorialManager>.Instance.AddInvoke(RandomTime);
    }
    else
    {
      RandomTime();
    }

  }

  // Update is called once per frame
  void Update()
  {

  }

  public void RandomTime()
  {
    delayTime = Random.Range(minDelayTime, maxDelayTime);

    Invoke("ShowParcelButton", delayTime);
    isOpen = false;
  }

  /// <summary>
  /// Adds whole seconds to the delay: a 20 s tap boost puts the next button 50–60 s away with the
  /// defaults.
  /// </summary>
  public void RandomTime(int _addDalay)
  {
    delayTime = Random.Range(minDelayTime, maxDelayTime);

    Invoke("ShowParcelButton", delayTime+_addDalay);
    isOpen = false;
  }

  void ShowParcelButton()
  {
    if (cvg.alpha == 1) { Singleton<SoundController>.Instance.PlaySFX(SFXType.Box); }
    animator.SetTrigger("MoveIn");
    Invoke("MoveOut", delayMoveOut);
  }

  void MoveOut()
  {
    if (cvg.alpha == 1) { Singleton<SoundController>.Instance.PlaySFX(SFXType.Box); }
    animator.SetTrigger("MoveOut");
    // When isOpen is true the popup handles rescheduling, so no new timer starts here.
    if (!isOpen) 
    {
      RandomTime();
    }
  }

  public void OpenPopup()
  {
    if (IsInvoking("MoveOut"))
    {
      CancelInvoke("MoveOut");
    }
    // Set before MoveOut so that it does not schedule another appearance.
    isOpen = true;
    MoveOut();
    Singleton<ParcelPopupScript>.Instance.OpenPopup();
  }
}
