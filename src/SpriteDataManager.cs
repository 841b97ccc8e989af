/*
 * Central lookup for sprites assigned in the Inspector: currency icons by MoneyType, card and
 * character icons by string key, and decoration sprites by name or at random. The MoneyType map is
 * filled in Start, so lookups before Start return null. The decoration map is built on first use
 * from decorationSprList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteDataManager : Singleton<SpriteDataManager>
{
    public Sprite money;
    public Sprite ruby;
    public Sprite click;

    [Header("NPC")]
    public Sprite npcCloud;
    public Sprite npcShampoo;
    public Sprite npcPaula;
    public Sprite npcSandy;
    public Sprite npcRome;
    public Sprite npcJane;
    public Sprite npcKid;
    public Sprite npcElsa;
    public Sprite npcElle;
    public Sprite npcGeorge;
    public Sprite npcTida;
    public Sprite npcDerek;

    [Header("Card")]
    public Sprite incomelose;
    public Sprite investlose;
    public Sprite income;
    public Sprite moneylose;

    public Sprite gainMoney;
    public Sprite gainRuby;

    private Dictionary<MoneyType, Sprite> moneyTypeToSpriteDic = new Dictionary<MoneyType, Sprite>();

    [Header("Decoration")]
    public List<Sprite> decorationSprList = new List<Sprite>();
    private Dictionary<string, Sprite> decorationNameToSprDic = new Dictionary<string, Sprite>();

    void Start()
    {
        moneyTypeToSpriteDic.Add(MoneyType.Money, money);
        moneyTypeToSpriteDic.Add(MoneyType.Ruby, ruby);
    }

    /// <summary>
    /// Returns null for any MoneyType other than Money and Ruby.
    /// </summary>
    public Sprite GetSpriteByName(MoneyType _type)
    {
        if (moneyTypeToSpriteDic.ContainsKey(_type))
        {
            return moneyTypeToSpriteDic[_type];
        }
        return null;
    }

    /// <summary>
    /// Keys are case-sensitive and unknown keys return null; "click" and "tab" both return the
    /// click sprite.
    /// </summary>
    public Sprite GetSpriteByName(string str)
    {
        switch (str)
        {
            case "gem":
                return gainRuby;
            case "money":
                return gainMoney;
            case "click":
                return click;
            case "tool":
                return npcCloud;
            case "seed":
                return npcShampoo;
            case "gift":
                return npcPaula;
            case "animal":
                return npcSandy;
            case "medicine":
                return npcRome;
            case "florist":
                return npcJane;
            case "cloth":
                return npcKid;
            case "house":
                return npcElsa;
            case "carte":
                return npcElle;
            case "cooperative":
                return npcGeorge;
            case "bookstore":
                return npcTida;
            case "farm":
                return npcDerek;
            case "incomelose":
                return incomelose;
            case "tab":
                return click;
            case "investlose":
                return investlose;
            case "income":
                return income;
            case "moneylose":
                return moneylose;
            default:
                return null;
        }
    }

    public Sprite GetDecorationSprByName(string _name)
    {
        // Built once on the first call, keyed by sprite name. Duplicate names make Add throw, and
        // an empty list repeats the empty loop on every call.
        if (decorationNameToSprDic.Count == 0)
        {
            foreach (Sprite spr in decorationSprList)
            {
                decorationNameToSprDic.Add(spr.name, spr);
            }
        }
        if (decorationNameToSprDic.ContainsKey(_name))
        {
            return decorationNameToSprDic[_name];
        }
        // A missing name logs an error and returns null, so callers must handle null.
        Debug.LogError("GetDecorationSprByName don't have: " + _name);
        return null;
    }

    public Sprite RandomDecoration()
    {
        // Random.Range with int arguments excludes the maximum, so with 4 sprites the index is 0
        // to 3. An empty list throws.
        return decorationSprList[UnityEngine.Random.Range(0, decorationSprList.Count)];
    }
}
