/*
 * Holds the player's money, gems and gem-box allowance on top of profiles loaded from Local. Money
 * lives in a Values object during play. It is copied back to PlayerProfile and saved every five
 * seconds and on quit, when the offline time is also stored in UTC ticks. Income from investment,
 * taps and rewards goes through AddMoney, which also reports the amount to FactorySystem. Gems are
 * kept directly in the profile.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoManager : Singleton<PlayerInfoManager>
{
  PlayerProfile profile;
  InvestProfile invest;
  SpecialAbilitiesProfile specialAbilitiesProfile;

  float bonusMoney;
  public float BonusMoney
  {
    get
    {
      // Recomputed on every read: 1, doubled with the double-coin ability, then times the
      // decoration bonus, e.g. 2 × 1.5 = 3.
      bonusMoney = 1;
      if (specialAbilitiesProfile == null)
      {
        // Loaded on first use; each method that reads this profile repeats the same check.
        specialAbilitiesProfile = Local.GetProfile(typeof(SpecialAbilitiesProfile)) as SpecialAbilitiesProfile;
      }
      if (specialAbilitiesProfile.HaveDoubleCoin)
      {
        bonusMoney *= 2;
      }
      return bonusMoney*Singleton<RenovatePanelController>.Instance.BonusDecorate;
    }
  }

  public Values money = new Values();

  public int ruby { get { return profile.gem; } }

  int maxGem = 25;

  private void Awake()
  {
    profile = Local.GetProfile(typeof(PlayerProfile)) as PlayerProfile;
    invest = Local.GetProfile(typeof(InvestProfile)) as InvestProfile; 
    money.AddValue(profile.money, profile.moneyUnit);

  }

  private void OnApplicationQuit()
  {
    invest.offlineTime = UnbiasedTime.Instance.Now().ToUniversalTime().Ticks;
    UpdateProfile();
  }

  // Start is called before the first frame update
  void Start()
  {
  }
  /// <summary>
  /// The first save happens one second after start, then every five seconds.
  /// </summary>
  float cnt = 1;
  private void Update()
  {
    cnt -= Time.deltaTime;
    if (cnt<0) {
      cnt = 5;
      UpdateProfile();
    }
  }

  
  void UpdateProfile() {
    profile.money = money.value;
    profile.moneyUnit = money.unit;

    Local.SaveProfile();
  }

  public void AddRuby(int _value)
  {
    Singleton<SoundController>.Instance.PlaySFX(SFXType.GetGem);
    profile.gem += _value;
    Singleton<UIController>.Instance.UpdateMoneyText();
  }

  public void AddRubyForBox(int _value)
  {
    // The allowance shrinks by the gems granted, and isMaxGemForBox turns true once it reaches
    // zero or below.
    profile.maxGemBox -= _value;
    AddRuby(_value);
    // maxGem only sets the limit shown: 25, or 50 with the double-gem ability.
    maxGem = 25;
    if (specialAbilitiesProfile == null)
    {
      specialAbilitiesProfile = Local.GetProfile(typeof(SpecialAbilitiesProfile)) as SpecialAbilitiesProfile;
    }
    if (specialAbilitiesProfile.HaveDoubleGem)
    {
      maxGem *= 2;
    }
    Singleton<FlashNew>.Instance.SetTextGem( profile.maxGemBox, maxGem);
  }
  //buy to modify
  public void ReduceRuby(int _value)
  {
    // No balance check is done here; CanBuyByRuby gives that test.
    profile.gem -= _value;
    Singleton<UIController>.Instance.UpdateMoneyText();
    Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.usegem, 1, true);
  }

  public bool CanBuyByRuby(int _value)
  {
    return profile.gem >= _value;
  }


  void AddMoney(float value, int unit)
  {
    money.AddValue(value, unit);
    Singleton<FactorySystem>.Instance.AddTotalMoney(value, unit);
  }

  public void AddMoneyPerReward(float value, int unit)
  {
    AddMoney(value, unit);
    Singleton<UIController>.Instance.UpdateMoneyText();
  }

  public void AddMoneyPreSec(float value, int unit)
  {
    AddMoney(value, unit);
    Singleton<UIController>.Instance.UpdateMoneyText();
    Singleton<FactorySystem>.Instance.AddInvestMoney(value, unit);
  }

  public void AddMoneyPerClick(float value, int unit)
  {
    // Tap income does not refresh the money text here.
    AddMoney(value, unit);
    Singleton<FactorySystem>.Instance.AddTapMoney(value, unit);
  }

  public bool ReduceMoney(float _value, int _unit)
  {
    // A failed reduction opens NoMoneyPanel; the text refreshes either way, and the result goes
    // back to the caller.
    bool result = money.ReduceValue(_value, _unit);
    if (!result)
    {
      Singleton<NoMoneyPanel>.Instance.Open();
    }
    
    Singleton<UIController>.Instance.UpdateMoneyText();

    return result;
  }

  

  public void ResetDailyGemBox()
  {
    // Daily allowance: 25 gems, or 50 with the double-gem ability.
    profile.maxGemBox = 25;
    if (specialAbilitiesProfile == null)
    {
      specialAbilitiesProfile = Local.GetProfile(typeof(SpecialAbilitiesProfile)) as SpecialAbilitiesProfile;
    }
    if (specialAbilitiesProfile.HaveDoubleGem)
    {
      profile.maxGemBox *= 2;
    }
  }

  public bool isMaxGemForBox { get {
      if (profile.maxGemBox > 0)
      {
        return false;
      }
      return true;
    } }

  public void ResetPlayerProfile() {
    profile.Reset();
  }
}
