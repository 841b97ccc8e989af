/*
 * Pays out investment income earned while the game was not running. SetOfflineIncome is first
 * called from InvestContoller.LoadData and again on every resume. It measures the time since the
 * saved offline timestamp and opens a popup with the total, and pausing stores a fresh timestamp.
 * Close plays a coin effect for the shown amount. CheckPushNoti schedules a notice for when the
 * offline cap of the highest-level entry runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InvestOfflineController : Singleton<InvestOfflineController>
{
	public RectTransform panelRectTrf;
	public Text detailText;
	[Space(20)]
	private string detailStr = "You got [x] [u] from invest offline.";
	/// <summary>
	/// Set on the first SetOfflineIncome call; until then pause events are ignored.
	/// </summary>
	bool isGetFirstOfflineIncome;
	readonly int delayTimeMinute = 2;
	NorriLix.InvestProfile investProfile;
	NorriLix.InvestConfig investCF;
	Values curValue;
	Values sumValue = new Values();

	void Start ()
	{
	}

	public void SetOfflineIncome (NorriLix.InvestProfile _investProfile, NorriLix.InvestConfig _investCF)
	{
		// The flag is set before the time check so pause handling starts even when this call shows
		// nothing.
		isGetFirstOfflineIncome = true;
		investProfile = _investProfile;
		investCF = _investCF;
		DateTime startOfflineTime = new DateTime (_investProfile.offlineTime);
		TimeSpan ts = UnbiasedTime.Instance.Now ().ToUniversalTime () - startOfflineTime;
		float totalMinutes = (float)ts.TotalMinutes;
		// Gaps under delayTimeMinute return without touching the popup.
		if (totalMinutes < delayTimeMinute)
			return;
		float amountSingle = 0;
		int unitCode = 0;
		sumValue.Clear ();
		float maxMinutes = 0;

		foreach (var invest in _investProfile.invests)
		{
			if (invest.levelOff > 0)
			{
				NorriLix.Invest inv = _investCF.GetInvestById (invest.id);
				// Each entry earns only up to baseTime * levelOff minutes: with baseTime 30 and
				// levelOff 2 the cap is 60, so 90 minutes away pays 3600 seconds. The amount is
				// income * baseIncomeOffline * levelOff * seconds * BonusMoney, in the entry's own
				// unit.
				maxMinutes = inv.baseTime * invest.levelOff;
				float t = totalMinutes;
				if (totalMinutes > maxMinutes)
					t = maxMinutes;
				t *= 60;
				CalculatorUnit.UpdateUnit (invest.income * inv.baseIncomeOffline * invest.levelOff * t * Singleton<PlayerInfoManager>.Instance.BonusMoney, invest.incomeUnit, out amountSingle, out unitCode);
				sumValue.AddValue (amountSingle, unitCode);
			}

		}
		if (sumValue.value > 0 || sumValue.unit > 0)
			ShowInvestOffline (sumValue);
		else
			Singleton<CanvasManager>.Instance.ClosePopup (PageType.InvestOffline);

	}

	void ShowInvestOffline (Values sumValues)
	{
		Singleton<CanvasManager>.Instance.OpenPopup(PageType.InvestOffline);
		curValue = sumValues;
		detailText.text = TextManager.GetText(detailStr).Replace("[x]", sumValues.value.ToString ("#,##0.00")+string.Empty).Replace("[u]", sumValues.unit.GetUnit());
		panelRectTrf.anchoredPosition = Vector2.zero;
	}

	public void Close ()
	{
		Singleton<CanvasManager>.Instance.ClosePopup (PageType.InvestOffline);
		Singleton<ParticleManager>.Instance.PlayCoinBlast (curValue.value, curValue.unit);
		// Moves the panel far above view; ShowInvestOffline puts it back at zero.
		panelRectTrf.anchoredPosition = Vector2.up * 10000;
	}

	/// <summary>
	/// Pausing saves the current UTC time as the start of the offline period; resuming pays out the
	/// gap through SetOfflineIncome.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (!isGetFirstOfflineIncome || investProfile == null)
			return;
		if (pauseStatus) {
			investProfile.offlineTime = UnbiasedTime.Instance.Now().ToUniversalTime ().Ticks;
			NorriLix.Local.SaveProfile ();
		} else
			SetOfflineIncome (investProfile, investCF);
	}

	public void CheckPushNoti ()
	{
		if (investProfile == null) {
			investProfile = NorriLix.Local.GetProfile (typeof(NorriLix.InvestProfile)) as NorriLix.InvestProfile;
			investCF = NorriLix.Local.GetConfig (typeof(NorriLix.InvestConfig)) as NorriLix.InvestConfig;
		}
		int maxLevelOff = 0;
		int timeSecond = 0;
		foreach (var invest in investProfile.invests)
		{
			if (invest.levelOff > maxLevelOff)
			{
				maxLevelOff = invest.levelOff;
				NorriLix.Invest inv = investCF.GetInvestById (invest.id);
				// The delay is the cap of the entry with the highest offline level (the first one
				// on ties) plus delayTimeMinute, in seconds: baseTime 30 and levelOff 2 give (60 +
				// 2) * 60 = 3720.
				timeSecond = (inv.baseTime * invest.levelOff + delayTimeMinute) * 60;
			}
		}
		if (maxLevelOff > 0)
			NotificationManager.PushNotification (NotificationManager.OFFLINEINCOME, timeSecond);
	}
}
