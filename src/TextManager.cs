/*
 * Loads a localization table once from the Localize text asset and indexes its entries by id. It
 * looks texts up in the language saved under the Language preference, falling back to EN when that
 * preference is missing or is not a valid Language name. GetText calls Init itself, so lookups
 * need no separate setup. SetCurrentLang saves the new language and then runs every handler
 * registered through AddInvoke.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Texts from Resources/Localize in the language stored in PlayerPrefs (EN by default).
/// </summary>
public static class TextManager
{
    const string langKey = "Language";
    static LocalizeData localize;
    static Dictionary<string, TextData> idToText = new Dictionary<string, TextData>();
    static UnityAction onChangeLang;

    public static void Init()
    {
        // The guard makes repeated calls harmless: the first loaded table is kept and the asset is
        // not read again.
        if (localize != null)
            return;
        localize = new LocalizeData();
        localize.Init(Resources.Load<TextAsset>("Localize").text);
        // A repeated id overwrites the earlier entry, so the last one in the table wins.
        foreach (TextData data in localize.textList)
            idToText[data.id] = data;
    }

    /// <summary>
    /// The current language's text for key, or key itself when there is none.
    /// </summary>
    public static string GetText(string key)
    {
        Init();
        TextData data;
        if (key == null || !idToText.TryGetValue(key, out data))
            return key;
        string text = data.GetText(CurrentLang);
        return text ?? key;
    }

    public static string GetCurrentLang()
    {
        return CurrentLang.ToString();
    }

    public static void SetCurrentLang(Language lang)
    {
        PlayerPrefs.SetString(langKey, lang.ToString());
        if (onChangeLang != null)
            onChangeLang();
    }

    public static void AddInvoke(UnityAction action)
    {
        onChangeLang += action;
    }

    public static void RemoveInvoke(UnityAction action)
    {
        onChangeLang -= action;
    }

    static Language CurrentLang
    {
        get
        {
            Language lang;
            if (PlayerPrefs.HasKey(langKey) && Enum.TryParse(PlayerPrefs.GetString(langKey), out lang))
                return lang;
            return Language.EN;
        }
    }
}
