/*
 * Tracks which popup is open and gates new ones. OpenPopup records the type, and ClosePopup clears
 * it and takes the next entry from popupQueueList. Only a FORTUNE entry triggers anything: the
 * fortune check runs twenty seconds later. CheckCanShowPopup is false while any popup, the
 * browser, or a tap or income special is active.
 */
using NorriLix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : Singleton<PopupManager>
{
  public PopupType currentType;
  public List<PopupType> popupQueueList = new List<PopupType>();

  public void OpenPopup(PopupType _type)
  {
    currentType = _type;
  }

  public void ClosePopup()
  {
    currentType = PopupType.NONE;
    ShowNextQueuePopup();
  }

  void ShowNextQueuePopup()
  {
    if (popupQueueList.Count > 0)
    {
      PopupType nextType = popupQueueList[0];
      // The entry is removed whatever its type, so entries other than FORTUNE leave the queue with
      // no action.
      popupQueueList.RemoveAt(0);
      if (nextType == PopupType.FORTUNE)
      {
        Invoke("ShowEvent", 20f);
      }
    }
  }

  void ShowEvent()
  {
    Singleton<FortuneScript>.Instance.CheckAndOpenFortune();
  }

  /// <summary>
  /// Reports whether a popup may open now; it adds nothing to the queue.
  /// </summary>
  public bool CheckCanShowPopup(PopupType _type)
  {
    if (currentType != PopupType.NONE)
    {
      return false;
    }

    if (Singleton<BrowserController>.Instance.isOpenBrowser)
    {
      return false;
    }

    if (Singleton<SpecialManager>.Instance.currentTap != SpecialType.NONE)
    {
      return false;
    }

    if (Singleton<SpecialManager>.Instance.currentIncome != SpecialType.NONE)
    {
      return false;
    }

    return true;
  }
}
