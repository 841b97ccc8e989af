/*
 * Shows and hides the after-renovate panel by setting an Animator's Show flag and registering the
 * panel with CanvasManager; Open also initialises AchievementManager first.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class PopupAfterRenovateScript : Singleton<PopupAfterRenovateScript>
{
  Animator anim;

  void Start()
  {

  }

  void Update()
  {

  }

  public void Open()
  {
    Singleton<AchievementManager>.Instance.Init();

    Singleton<CanvasManager>.Instance.OpenPopup(PageType.AfterRenovate);
    SetupAnim();
    anim.SetBool("Show", true);
  }

  public void Close()
  {
    Singleton<CanvasManager>.Instance.ClosePopup(PageType.AfterRenovate);
    SetupAnim();
    anim.SetBool("Show", false);
  }

  void SetupAnim()
  {
    // The Animator is fetched on the first Open or Close, since either may run first.
    if (anim != null) { return; }
    anim = GetComponent<Animator>();
  }
}
