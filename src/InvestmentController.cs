/*
 * Suspends and resumes passive income, and keeps a combined per-second income figure.
 * StopInvestment deactivates the attached InvestmentScript and sets the InvestContoller loss flag.
 * Update then counts currentTime down each frame and reactivates both when it reaches zero, and
 * EndStopInvestment ends the stop early. Update also rebuilds GetAllIncome every frame from the
 * investment sum plus the tap reward times taps per second.
 */
using UnityEngine;
using UnityEngine.UI;


public class InvestmentController : Singleton<InvestmentController>
{
  public Text investmentText;
  public InvestmentScript currentInvestment;
  public float currentTime;
  public string specialInvstmentStr;

  public Cost GetAllIncome = new Cost();
  Cost valueIncomeClick = new Cost();

  void Start()
  {
    // The investment component is added at runtime on this object, so Start must run before
    // StopInvestment or Update touch currentInvestment.
    currentInvestment = gameObject.AddComponent<InvestmentScript>();
    currentInvestment.Active();


  }

  void Update()
  {
    if (currentTime > 0)
    {
      currentTime -= Time.deltaTime;
      // Reactivation fires once, because currentTime is zeroed afterwards and the outer check
      // stays false until the next stop.
      if (currentTime <= 0)
      {
        ActiveAllInvest();
        currentTime = 0;
      }
    }
    UpdateAllIncome();
  }

  public void StopInvestment(int _time)
  {
    // A zero duration is ignored and income is not stopped at all.
    if (_time == 0) return;
    StopAllInvest();
    currentTime = _time;
  }

  void StopAllInvest()
  {
    Debug.Log("stopstopstopstopstopstopstopstop");

    currentInvestment.InActive();
    Singleton<InvestContoller>.Instance.isLoseInvest = true;
  }

  void ActiveAllInvest()
  {
    currentInvestment.Active();
    Singleton<InvestContoller>.Instance.isLoseInvest = false;
  }

  
  public void UpdateAllIncome()
  {
    GetAllIncome.Clear();
    GetAllIncome.AddValue(Singleton<InvestContoller>.Instance.SumIncome.value, Singleton<InvestContoller>.Instance.SumIncome.unit);
    
    valueIncomeClick.Clear();
    // Copied, not referenced, so the Clear above acts on this object and not on the tap script's.
    Cost rewardPerTap = Singleton<TapScript>.Instance.mRewardPerTap;
    valueIncomeClick.AddValue(rewardPerTap.value, rewardPerTap.unit);

    // Tap income is scaled by taps per second: a reward of 2 at 3 taps per second adds 6 in the
    // reward's unit.
    GetAllIncome.AddValue(valueIncomeClick.value * Singleton<TapScript>.Instance.lastTapPerSec, valueIncomeClick.unit);
  }

  public void EndStopInvestment()
  {
    ActiveAllInvest();
    currentTime = 0;
  }
}
