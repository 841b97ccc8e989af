/*
 * Holds cached state for a versioned localisation payload, flash-news text and a text lookup by
 * id, with the readonly strings naming each stored value. Init has an empty body. Each coroutine
 * yields a single null and ends, so one started with StartCoroutine finishes on the next frame
 * without changing any state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using NorriLix;
using UnityEngine;

public class ParseController : Singleton<ParseController>
{
    #region LocalizeValue
    private int localizeLocalVersion;
    private LocalizeData localize;
    private readonly string localizeVersionKey = "localizeVersion";
    private readonly string localizeKey = "localize";
    #endregion

    #region FlashNewValues
    private int flashNewsLocalVersion;
    private LocalizeData flashNewsLocalize;
    private DateTime lessThan;
    private readonly string flashNewsVersionKey = "flashNewVersion";
    private readonly string flashNewsKey = "flashNew";
    private List<string> flashNewsIdList = new List<string>();
    #endregion

    #region Method
    private Dictionary<string,TextData> idToTextData = new Dictionary<string, TextData>();
    private bool isFirstCheck = true;

    public void Init()
    {
    }

    IEnumerator ParseGetVersion()
    {
        yield return null;
    }

    IEnumerator ParseUpdateLocalize()
    {
        yield return null;
    }

    IEnumerator ParseGetFlashNews()
    {
        yield return null;
    }
    #endregion
}
