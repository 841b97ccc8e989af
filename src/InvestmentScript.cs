/*
 * Pays passive income at a fixed interval, measured with UnbiasedTime against a start time. Active
 * sets the interval and either resumes from a quit time saved in PlayerPrefs or starts fresh.
 * FixedUpdate pays whenever at least one interval has passed since lastTimeSpan. On pause or quit
 * while active, the current ticks are saved under key, and InActive deletes that key. GetMoney
 * reads the income sum from InvestContoller and sends the amount to PlayerInfoManager.
 */
using NorriLix;
using System;
using UnityEngine;
using UnityEngine.UI;

public class InvestmentScript : MonoBehaviour
{
  public DateTime startTime;
  public TimeSpan timeSpanToGetInvest, currentTimeSpan, lastTimeSpan;

  public float time;
  public bool isActive;

  /// <summary>
  /// Cap on the elapsed time paid in one go: one minute.
  /// </summary>
  public readonly TimeSpan pausedTimeSpan = new TimeSpan(0, 1, 0);
  public string key = "TestInvestment";
  public int timeToGetInvest = 1;
  public float moneyPerTime = 1;


  Cost value = new Cost();
  Cost _money = new Cost();

  public void Active()
  {
    startTime = UnbiasedTime.Instance.Now();
    SetTimeToGetInvest();
    currentTimeSpan = UnbiasedTime.Instance.Now() - startTime;
    // With a saved quit time, startTime moves back to that moment and lastTimeSpan becomes zero,
    // so the first FixedUpdate pays for the time away, up to the cap.
    if (PlayerPrefs.HasKey(key))
    {
      LoadLastTime();
    }
    else
    {
      lastTimeSpan = UnbiasedTime.Instance.Now() - startTime;
    }
    isActive = true;
  }

  public void InActive()
  {
    isActive = false;
    PlayerPrefs.DeleteKey(key);
  }

  void FixedUpdate()
  {
    if (!isActive) return;

    currentTimeSpan = UnbiasedTime.Instance.Now() - startTime;
    if (currentTimeSpan - lastTimeSpan >= timeSpanToGetInvest)
    {
      GetMoney(currentTimeSpan - lastTimeSpan);
    }

  }

  void SetTimeToGetInvest()
  {
    // timeToGetInvest is in whole seconds and must be at least one, since GetMoney divides by this
    // span and takes a remainder by it.
    timeSpanToGetInvest = new TimeSpan(0, 0, timeToGetInvest);
  }

  private void OnApplicationQuit()
  {
    SetQuitTime();
  }

  void OnApplicationPause(bool pauseStatus)
  {
    if (pauseStatus)
    {
      SetQuitTime();
    }
  }

  void SetQuitTime()
  {
    // An inactive investment keeps no quit time, so its reactivation pays nothing for the stop.
    if (!isActive) return;
    PlayerPrefs.SetString(key, UnbiasedTime.Instance.Now().Ticks+"");
    PlayerPrefs.Save();
  }

  void LoadLastTime()
  {
    // The stored string holds DateTime ticks as written by SetQuitTime; long.Parse throws if it
    // holds anything else.
    DateTime lastTime = new DateTime(long.Parse(PlayerPrefs.GetString(key)));
    startTime = lastTime;

    currentTimeSpan = UnbiasedTime.Instance.Now() - startTime;

    lastTimeSpan = new TimeSpan();
  }

  void GetMoney(TimeSpan _diffTime)
  {
    value = Singleton<InvestContoller>.Instance.SumIncome;
    moneyPerTime = value.value;
    
    float money = 0;
    if (_diffTime < pausedTimeSpan)
    {

      // Only whole intervals are paid: at a one-second interval, 2.7 s elapsed pays 2 ×
      // moneyPerTime.
      money = moneyPerTime * (int)(_diffTime.TotalSeconds / timeSpanToGetInvest.TotalSeconds);
    }
    else
    {
      // Any gap of a minute or more pays as exactly one minute, e.g. 60 intervals at one second.
      money = moneyPerTime * (int)(pausedTimeSpan.TotalSeconds / timeSpanToGetInvest.TotalSeconds);
    }

    _money.Clear();
    _money.AddValue(money, value.unit);
    Singleton<PlayerInfoManager>.Instance.AddMoneyPreSec(_money.value, _money.unit);

    // The leftover part of an interval carries forward: 2.7 s at one second puts lastTimeSpan 0.7
    // s before now. Time beyond the cap is dropped, since lastTimeSpan always lands within one
    // interval of now.
    lastTimeSpan = currentTimeSpan - new TimeSpan(_diffTime.Ticks % timeSpanToGetInvest.Ticks);
  }
}
