using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A speech balloon: shows a line until the dialogue is stopped, which empties it.
/// </summary>
public class Balloon : MonoBehaviour
{
    public Text text;

    public void ShowText(string line)
    {
        text.text = line;
    }

    public void CheckToStopDialogue()
    {
        text.text = string.Empty;
    }
}
