/*
 * Static access point for purchased special abilities stored in SpecialAbilitiesProfile. Each
 * entry point first calls Init, which fetches the profile from Local once and caches it. The flag
 * setters save through Local.SaveProfile. Holding tap instead sets its timer to the maximum, 300,
 * and asks SpecialTapManager to start it.
 */
using NorriLix;
using UnityEngine;

public class SpecialAbilitiesController : MonoBehaviour
{
    static readonly int autoTapperPerSec = 15;
    public static readonly int holdingTapPerSec = 100;
    static readonly int MaxHoldingTapTime = 300;
    static SpecialAbilitiesProfile specialAbilitiesProfile;

    public static int GetAutoTapPerSec()
    {
        Init();
        // While holding-tap time remains, the rate is 100 per second; otherwise it is 15.
        if (specialAbilitiesProfile.HoldingTapTime > 0)
        {
            return holdingTapPerSec;
        }
        return autoTapperPerSec;
    }
    public static void SetAutoTapper()
    {
        Init();
        specialAbilitiesProfile.HaveAutoTapper = true;
        Local.SaveProfile();
    }

    public static void SetHoldigTap()
    {
        Init();
        specialAbilitiesProfile.HoldingTapTime = MaxHoldingTapTime;
        Singleton<SpecialTapManager>.Instance.CheckAndStartHoldingTap();
    }

    public static void SetDoubleCoin()
    {
        Init();
        specialAbilitiesProfile.HaveDoubleCoin = true;
        Local.SaveProfile();
    }

    public static void SetDoubleGem()
    {
        Init();
        specialAbilitiesProfile.HaveDoubleGem = true;
        Local.SaveProfile();
    }

    private static void Init()
    {
        if (specialAbilitiesProfile != null)
        {
            return;
        }
        specialAbilitiesProfile = Local.GetProfile(typeof(SpecialAbilitiesProfile)) as SpecialAbilitiesProfile;
    }
}
