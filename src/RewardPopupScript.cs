/*
 * Shows a simple reward popup by filling rewardDetailPattern and moving the panel on screen, and
 * ClosePopup moves it back 10000 units up.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class RewardPopupScript : Singleton<RewardPopupScript>
{
  public RectTransform rectTransform;

  public string rewardDetailPattern;

  public Text topicText;
  public Text detailText;

  void Start()
  {
    if (rectTransform == null)
    {
      rectTransform = GetComponent<RectTransform>();
    }
    rectTransform.localPosition = Vector3.up * 10000;
  }

  public void ShowRewardPopup(string _type, int _amount)
  {
    // [x] is replaced first, then [type]: pattern "Got [x] [type]" with Gem and 5 gives "Got 5
    // Gem".
    detailText.text = rewardDetailPattern.Replace("[x]", _amount + string.Empty);
    detailText.text = detailText.text.Replace("[type]",_type);
    rectTransform.localPosition = Vector3.zero;
  }

  public void ClosePopup()
  {
    rectTransform.localPosition = Vector3.up * 10000;
  }
}
