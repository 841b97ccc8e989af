using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fades a full-screen cover in before a renovation reloads the scene, and out again in the new
/// scene, which then opens the after-renovation popup.
/// </summary>
public class FadeScript : Singleton<FadeScript>
{
    /// <summary>
    /// Static so it survives the scene reload.
    /// </summary>
    static bool showFadeOutOnStart;

    public CanvasGroup cover;

    readonly float fadeTime = 0.5f;

    public static void SetShowFadeOutOnStart()
    {
        showFadeOutOnStart = true;
    }

    void Start()
    {
        if (showFadeOutOnStart)
        {
            showFadeOutOnStart = false;
            StartCoroutine(Fade(1, 0, null));
            Singleton<PopupAfterRenovateScript>.Instance.Open();
        }
        else
        {
            cover.alpha = 0;
            cover.blocksRaycasts = false;
        }
    }

    public void FadeIn(UnityAction done)
    {
        StartCoroutine(Fade(0, 1, done));
    }

    IEnumerator Fade(float from, float to, UnityAction done)
    {
        cover.blocksRaycasts = true;
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            cover.alpha = from + (to - from) * t / fadeTime;
            yield return null;
        }
        cover.alpha = to;
        cover.blocksRaycasts = to > 0;
        // Last, because the callback may reload the scene.
        if (done != null)
        {
            done();
        }
    }
}
