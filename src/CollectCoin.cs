using System.Collections;
using UnityEngine;

/// <summary>
/// Hands rewards to the player: money after an optional delay (the coin animation), gems at once.
/// </summary>
public class CollectCoin : Singleton<CollectCoin>
{
    public void SetCollectCoin(float value, int unit, float delay = 0)
    {
        if (delay <= 0)
        {
            Singleton<PlayerInfoManager>.Instance.AddMoneyPerReward(value, unit);
            return;
        }
        StartCoroutine(CollectCoinAfter(value, unit, delay));
    }

    IEnumerator CollectCoinAfter(float value, int unit, float delay)
    {
        yield return new WaitForSeconds(delay);
        Singleton<PlayerInfoManager>.Instance.AddMoneyPerReward(value, unit);
    }

    public void SetCollectGem(int amount)
    {
        Singleton<PlayerInfoManager>.Instance.AddRuby(amount);
    }

    public void SetCollectGemBox(int amount)
    {
        Singleton<PlayerInfoManager>.Instance.AddRubyForBox(amount);
    }
}
