/*
 * Runs the parcel popup, where the player swipes up on a closed box to open it and get a random
 * reward. OpenPopup resets the box sprite and animations and sets isOpen. While the box is open
 * and not yet opened, Update measures one-finger swipes, and a fast enough upward swipe calls
 * OpenAndGetReward. That picks a reward from BoxConfig and plays the opening animations. Two
 * seconds later GetReward grants the reward, restarts the ParcelScript timer and closes the popup.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class ParcelPopupScript : Singleton<ParcelPopupScript>
{
  public Sprite openBoxSpr;
  public Sprite closeBoxSpr;

  public RectTransform rectTransform;
  public Image boxImg;
  public Animator maskBoxAnim;
  public Image rewardImg;
  public Animator rewardAnim;

  public Vector2 startPos;
  public Vector2 endPos;
  public float startTime;
  public float dist;
  public float angle;
  public float duration;
  public float speed;

  public bool isOpen;
  public bool isGetReward;

  public BoxConfig boxConfig;
  int randomConfig;

  public int minAmount = 5;
  public int maxAmount = 10;

  Reward curReward = new Reward();

  void Awake()
  {
    if (rectTransform == null)
    {
      rectTransform = GetComponent<RectTransform>();
    }
  }

  private void Start()
  {
    rectTransform.localPosition = Vector3.up * 10000;
    boxConfig = Local.GetConfig(typeof(BoxConfig)) as BoxConfig;
  }

  private void Update()
  {
    if (isOpen && !isGetReward)
    {
      if (Input.touchCount == 1)
      {
        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
          endPos = Input.mousePosition;
          Vector2 swipe = endPos - startPos;
          dist = Mathf.Sqrt(Mathf.Pow(swipe.x, 2) + Mathf.Pow(swipe.y, 2));
          angle = Mathf.Atan(swipe.y / swipe.x) * 57.295776f;
          duration = Time.time - startTime;
          // Speed is in pixels per second: 120 pixels in 0.1 s gives 1200, which passes both
          // thresholds below.
          speed = dist / duration;

          // Only upward swipes count, and they must be longer than 50 pixels and faster than 500
          // pixels per second.
          if (startPos.y < endPos.y)
          {
            if (dist > 50 && speed > 500)
            {

              OpenAndGetReward();
            }
          }
        }

        // A new touch records the start position and time that the Ended branch uses on a later
        // frame.
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
          startPos = Input.GetTouch(0).position;
          startTime = Time.time;
        }
      }
    }
  }

  void OpenAndGetReward()
  {
    Singleton<SoundController>.Instance.PlaySFX(SFXType.OpenBox);
    // Set first so Update stops taking swipes while the reward plays.
    isGetReward = true;
    boxImg.sprite = openBoxSpr;
    boxImg.SetNativeSize();
    maskBoxAnim.enabled = true;
    rewardAnim.enabled = true;
    maskBoxAnim.Play(0);
    rewardAnim.Play(0);

    bool isRewardAllowed = false;

    // Rerolls until the reward is allowed: a gem result is rejected while the player's gem-box
    // allowance is used up.
    while (isRewardAllowed == false)
    {
      // Same cumulative-threshold pick as the mail popup: the first box whose luck exceeds the
      // 0–99 roll.
      randomConfig = UnityEngine.Random.Range(0, 100);

      foreach (Reward r in boxConfig.boxs)
      {
        if (randomConfig < r.luck)
        {
          curReward = r;
          break;
        }
      }

      if (curReward.reward == "gem")
      {
        if (!Singleton<PlayerInfoManager>.Instance.isMaxGemForBox)
        {
          isRewardAllowed = true;
        }
      }
      else
      {
        isRewardAllowed = true;
      }
    }

    rewardImg.sprite = Singleton<SpriteDataManager>.Instance.GetSpriteByName(curReward.reward);
    rewardImg.SetNativeSize();
    // The two-second delay lets the opening animations play before the grant.
    Invoke("GetReward", 2f);
  }

  void GetReward()
  {

    if (curReward != null)
    {
      switch (curReward.reward)
      {
        case "gem":
          Singleton<CollectCoin>.Instance.SetCollectGemBox(curReward.amount);
          Singleton<ParcelScript>.Instance.RandomTime();
          break;
        case "money":
          float income = Singleton<InvestContoller>.Instance.SumIncome.value;
          if (income == 0) { income = 1; }
          Singleton<ParticleManager>.Instance.PlayCoinBlast((income * curReward.amount), Singleton<InvestContoller>.Instance.SumIncome.unit);
          
          Singleton<ParcelScript>.Instance.RandomTime();
          break;
        // Here the tap boost is named click. The next parcel is delayed by the boost's length, so
        // it arrives only after the boost ends.
        case "click":
          Debug.Log("ShowPopupClick");
          Singleton<SpecialManager>.Instance.StartTapSpecial(SpecialType.TAP, curReward.amount, curReward.timeInSec);
          Singleton<ParcelScript>.Instance.RandomTime(curReward.timeInSec);
          break;
      }
    }
    // Counted and closed whatever the reward type.
    Singleton<FactorySystem>.Instance.AddParcelOpen();
    ClosePopup();
  }

  public void OpenPopup()
  {
    Singleton<CanvasManager>.Instance.OpenPopup(PageType.Parcel);
    maskBoxAnim.enabled = false;
    rewardAnim.enabled = false;
    rewardAnim.transform.localPosition = Vector3.up * 10000;
    Singleton<PopupManager>.Instance.OpenPopup(PopupType.PARCEL);
    isOpen = true;
    isGetReward = false;
    boxImg.sprite = closeBoxSpr;
    boxImg.SetNativeSize();


    rectTransform.localPosition = Vector3.zero;
  }

  public void ClosePopup()
  {
    Singleton<CanvasManager>.Instance.ClosePopup(PageType.Parcel);
    Singleton<PopupManager>.Instance.ClosePopup();
    isOpen = false;
    rectTransform.localPosition = Vector3.up * 10000;
  }
}
