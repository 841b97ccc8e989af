/*
 * Applies the upgrade levels stored in FirmwareSwitchProfile to the scene. Awake loads the profile
 * and calls UpdateObject, which passes each level to a Chang method: the Mana and Mani console
 * animators, the Pete consoles and the TV objects get the entry for that level switched on and the
 * rest off, the room gets new sprites, and the conveyer level goes to ConveyerController. Each
 * Chang method remembers the level it last applied and returns early when it is asked for the same
 * one. This lets UpdateObject run again after any upgrade and redo only what changed.
 */
using System.Collections.Generic;
using UnityEngine;
using NorriLix;

public class ImageSwitchForUpgrade : Singleton<ImageSwitchForUpgrade>
{
    public FirmwareSwitchProfile lvSwitchProfile;
    /// <summary>
    /// Last applied level per item. They start at 0, so any profile level from 1 up is applied on
    /// the first UpdateObject.
    /// </summary>
    int curIndexConsoleMana = 0;
    int curIndexConsoleMani = 0;
    int curIndextConsolePete = 0;

    int curIndextTV = 0;

    [Header("Room")]
    public SpriteRenderer roomImage;
    public SpriteRenderer doorPartI;
    public SpriteRenderer doorPartII;
    int curIndexRoom = 0;
    [Header("ConsoleElfMana")]
    public List<Animator> manaConsoleList = new List<Animator>();
    [Header("ConsoleElfMani")]
    public List<Animator> maniConsoleList = new List<Animator>();

    [Header("ConsoleElfPete")]
    public List<ConsoleManager> peteConsoleList = new List<ConsoleManager>();

    [Header("TV")]
    public List<GameObject> tvList = new List<GameObject>();


    public List<Sprite> roomImageList = new List<Sprite>();
    public List<Sprite> doorPartIList = new List<Sprite>();
    public List<Sprite> doorPartIIList = new List<Sprite>();

    private void Awake()
    {
        // The profile must be loaded before UpdateObject, because every Chang method reads a level
        // from it.
        lvSwitchProfile = Local.GetProfile(typeof(FirmwareSwitchProfile)) as FirmwareSwitchProfile;
        UpdateObject();
    }

    public void UpdateObject()
    {

        ChangConsoleMana(lvSwitchProfile.miniConsoleManaLv);
        ChangConsoleMani(lvSwitchProfile.miniConsoleManiLv);
        ChangConsolePete(lvSwitchProfile.consoleLv);
        // The conveyer level is written only when it differs from the profile's.
        if (ConveyerController.Instance.ConveryerLV != lvSwitchProfile.conveyerLv)
            ConveyerController.Instance.ConveryerLV = lvSwitchProfile.conveyerLv;
        ChangTV(lvSwitchProfile.tv);
        ChangRoom(lvSwitchProfile.roomLv);
    }


    void ChangRoom(int i)
    {
        // The BGM call comes before the early return, so it runs on every UpdateObject even when
        // the room level is unchanged.
        SoundController.Instance.ChangeBGM(i);
        if (i == curIndexRoom)
            return;
        curIndexRoom = i;

        AnimationController.Instance.SetDoorLV(i);

        // The sprite lists are indexed by level minus one: level 1 uses element 0, so the level
        // must be between 1 and the list count.
        roomImage.sprite = roomImageList[i-1];
        doorPartI.sprite = doorPartIList[i -1];
        doorPartII.sprite = doorPartIIList[i - 1];

        if (i == 3)
        {
            doorPartI.transform.localPosition = new Vector3(-2.6f, -4.45f, 0);
        }else if (i ==2)
        {
            doorPartI.transform.localPosition = new Vector3(-2.73f, -4.58f, 0);
        }
        else
        {
            doorPartI.transform.localPosition = new Vector3(-2.682f, -4.4105f, 0);
        }
    }
    void ChangTV(int i)
    {
        if (i == curIndextTV)
            return;
        curIndextTV = i;
        foreach (var t in tvList)
        {
            // Null entries are skipped, and only active objects are switched off before the one
            // for the new level is switched on.
            if (t == null) continue;
            if (t.activeSelf)
                t.SetActive(false);
        }
        tvList[i-1].SetActive(true);
    }
    void ChangConsolePete(int i)
    {
        if (i == curIndextConsolePete)
            return;
        curIndextConsolePete = i;
        foreach (var p in peteConsoleList)
        {
            if (p == null) continue;
            if (p.gameObject.activeSelf)
                p.gameObject.SetActive(false);
        }
        peteConsoleList[i - 1].gameObject.SetActive(true);
    }
    void ChangConsoleMana(int i)
    {
        if (i == curIndexConsoleMana)
            return;
        curIndexConsoleMana = i;
        foreach (var a in manaConsoleList)
        {
            if (a.gameObject.activeSelf)
            {
                // The Work flag is cleared before an active console is hidden.
                a.SetBool("Work", false);
                a.gameObject.SetActive(false);
            }
        }
        manaConsoleList[i - 1].gameObject.SetActive(true);
        // The new Mana console starts in its Work state only while elfBoy is active. The Mani
        // console below checks elfGirl instead.
        if(ElfAnimationController.Instance.elfBoy.gameObject.activeSelf)
            manaConsoleList[i - 1].SetBool("Work", true);
    }

    void ChangConsoleMani(int i)
    {
        if (i == curIndexConsoleMani)
            return;
        curIndexConsoleMani = i;
        foreach (var a in maniConsoleList)
        {
            if (a.gameObject.activeSelf)
            {
                a.SetBool("Work", false);
                a.gameObject.SetActive(false);
            }
        }
        maniConsoleList[i - 1].gameObject.SetActive(true);
        if (ElfAnimationController.Instance.elfGirl.gameObject.activeSelf)
        {
            Debug.Log("In :" + i);
            maniConsoleList[i - 1].SetBool("Work", true);
        }
    }

    public void SetPeteConsoleSpeed(float _tapPerSec)
    {
        // A Pete console level that has not yet been applied is treated as 1. The rate then goes
        // to every active, non-null Pete console.
        if (curIndextConsolePete == 0)
            curIndextConsolePete = 1;
        foreach (ConsoleManager c in peteConsoleList)
        {
            if (c != null)
                if (c.gameObject.activeSelf)
                    c.SetTapAnimation(_tapPerSec);
        }
    }

}
