/*
 * Drives one face-down card of the fortune round. An upward drag, or a direct ClickCard call,
 * hands the card to FortuneScript, which calls SwipeUpCard. That slides the card from its idle
 * spot toward swipeUpPos and then chains into OpenCard. OpenCard turns the card edge-on, draws a
 * reward from FortuneScript, swaps in the reward and open-card sprites while the card is
 * invisible, turns it back and runs the optional callback. ResetCard returns the card to its
 * face-down idle state for the next round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using NorriLix;

public class CardScript : MonoBehaviour, IDragHandler
{
    public delegate void CallbackDelegate();

    public CardConfig cardConfig;
    [HideInInspector]
    public int randomRewardNumber;
    public Reward curReward;
    public RectTransform rectTrf;
    public Image img;
    public Image rewardImg;
    public float speed = 1f;
    public float drageDelta = 5f;

    private Vector2 localIdle;
    public Vector2 swipeUpPos;

    private bool enable = true;

    void Start()
    {
        if (rectTrf == null)
        {
            rectTrf = GetComponent<RectTransform>();
        }
        // The idle position is captured once here; ResetCard and the swipe animation both start
        // from it.
        localIdle = rectTrf.anchoredPosition;
        HideReward();
        cardConfig = Local.GetConfig(typeof(CardConfig)) as CardConfig;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ResetCard()
    {
        HideReward();
        SetActiveButton(true);
        rectTrf.anchoredPosition = localIdle;
    }
    public void HideReward()
    {
        // A clear colour hides the reward icon without removing its sprite.
        rewardImg.color = Color.clear;
        img.sprite = FortuneScript.Instance.GetCloseCardSpr();
    }

    public void SetActiveButton(bool _enabled)
    {
        enable = _enabled;
    }

    public void ClickCard()
    {
        FortuneScript.Instance.ClickCard(this);
    }

    public Coroutine SwipeUpCard(CallbackDelegate callback = null)
    {
        return StartCoroutine(AnimateSwipeUpCard(callback));
    }

    IEnumerator AnimateSwipeUpCard(CallbackDelegate callback = null)
    {
        float _time = 0f;
        // Runs for 0.5 / speed seconds with a lerp factor of _time / 0.5, so with speed 1 the card
        // moves toward swipeUpPos for about half a second.
        while (_time <= 0.5f)
        {
            rectTrf.anchoredPosition = Vector2.Lerp(localIdle, swipeUpPos, _time / 0.5f);
            _time += Time.deltaTime * speed;
            yield return null;
        }
        OpenCard(callback);
    }

    public Coroutine OpenCard(CallbackDelegate callback = null)
    {
        return StartCoroutine(AnimateOpenCard(callback));
    }

    IEnumerator AnimateOpenCard(CallbackDelegate callback = null)
    {
        float _time = 0f;
        SoundController.Instance.PlaySFX(SFXType.CardFlip);
        while (_time <= 1f)
        {
            rectTrf.localEulerAngles = Vector3.Lerp(Vector3.zero, Vector3.up * 90f, _time);
            _time += Time.deltaTime * speed;
            yield return null;
        }
        // Snapping to exactly 90 degrees leaves the card edge-on, so the sprite swap below is not
        // seen.
        rectTrf.localEulerAngles = Vector3.up * 90f;
        yield return null;
        // Each card draws its own reward here, so every card opened in a round asks FortuneScript
        // for one.
        curReward = FortuneScript.Instance.GetRandomReward();
        ShowReward(curReward.reward);
        _time = 0f;
        while (_time <= 1f)
        {
            rectTrf.localEulerAngles = Vector3.Lerp(Vector3.up * 90f, Vector3.zero, _time);
            _time += Time.deltaTime * speed;
            yield return null;
        }
        rectTrf.localEulerAngles = Vector3.zero;
        yield return null;
        if (callback != null)
        {
            callback();
        }
    }

    private void ShowReward(string _type)
    {
        rewardImg.color = Color.white;
        rewardImg.sprite = SpriteDataManager.Instance.GetSpriteByName(_type);
        img.sprite = FortuneScript.Instance.GetOpenCardSpr();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only drags are gated by enable; an upward move of at least drageDelta in a single event
        // counts as a pick.
        if (!enable) return;
        if (eventData.delta.y >= drageDelta)
        {
            ClickCard();
        }
    }
}
