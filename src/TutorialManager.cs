using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The first-run tutorial. While it shows, the calls other objects would make at start are queued
/// and run when its done button ends it.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
    public GameObject tutorialPanel;

    readonly string doneKey = "TutorialDone";
    List<UnityAction> queue = new List<UnityAction>();

    public bool IsShowingTutorial { get; private set; }

    void Awake()
    {
        // The flag is saved once the tutorial is done, so a first run has none.
        IsShowingTutorial = !PlayerPrefs.HasKey(doneKey);
        tutorialPanel.SetActive(IsShowingTutorial);
    }

    public void AddInvoke(UnityAction action)
    {
        if (IsShowingTutorial)
        {
            queue.Add(action);
        }
        else
        {
            action();
        }
    }

    public void Done()
    {
        if (!IsShowingTutorial)
        {
            return;
        }
        IsShowingTutorial = false;
        tutorialPanel.SetActive(false);
        PlayerPrefs.SetInt(doneKey, 1);
        PlayerPrefs.Save();

        List<UnityAction> actions = queue;
        queue = new List<UnityAction>();
        foreach (UnityAction action in actions)
        {
            action();
        }
    }
}
