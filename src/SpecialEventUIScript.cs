using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A special event's timer badge. Hidden, it sits 10000 units up, like the popups, with its texts
/// cleared.
/// </summary>
public class SpecialEventUIScript : MonoBehaviour
{
    public Text timeText;
    public Text amountText;

    Vector3 shownPosition;

    void Awake()
    {
        shownPosition = transform.localPosition;
        Hide();
    }

    public void Show(string time, string amount)
    {
        timeText.text = time;
        amountText.text = amount;
        transform.localPosition = shownPosition;
    }

    public void Hide()
    {
        timeText.text = string.Empty;
        amountText.text = string.Empty;
        transform.localPosition = shownPosition + Vector3.up * 10000f;
    }

    public void UpdateTime(string time)
    {
        timeText.text = time;
    }

    public void UpdateTime(int time)
    {
        timeText.text = time.ToString();
    }
}
