/*
 * Fills one shop panel from an investment's saved data and its config: portrait, level, online
 * income, upgrade cost and the offline-earning upgrade with its gem price. SetUI does all the work
 * in one pass and toggles objects only when their state differs.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour
{
	public Image merchant;
	public Text lv;
	public Text incomeandUnit;
	public Text curIncome;
	public Text nextIncome;
	public Text cost;

	[Header("Offline")]
	public Text lvOffline;
	public Text curTimeOffline;
	public Text nextTimeOffline;
	public Image arrowTimeOffline;
	[Space(5)]
	public Text incomeOfflineUnit;
	public Text curIncomeOff;
	public Text nextIncomeOff;
	public Image arrowIncomeOffline;

	public Text notBuyYetOfflineText;
	public Text gemOffline;
	public Button upgradeOfflineBT;

	public GameObject offlineText;

	private string lvStr = "LV: [x]";
	private string costStr = "[value] [unit]";
	private string lvOfflineStr = "Offline Earning LV: [x]";
	private string gemOfflineStr = "[value] Gem";

	private void Start()
	{
	}

	public void SetUI(InvestData _data, Invest _config)
	{
		merchant.sprite = Singleton<SpriteDataManager>.Instance.GetSpriteByName(_data.id);
		lv.text = TextManager.GetText(lvStr).Replace("[x]", _data.level + "");
		float value = 0;
		int unit = 0;
		// Above unit 3 the income is scaled by rateIncome in its own unit. Up to unit 3 it is
		// expanded into base units with powers of 1000, baseIncome is added and the rate applied,
		// then the result is normalised starting from unit 0.
		if (_data.incomeUnit > 3)
		{
			CalculatorUnit.UpdateUnit(_data.income * _config.rateIncome, _data.incomeUnit, out value, out unit);
		}
		else
		{
			CalculatorUnit.UpdateUnit(
				(_data.income * Mathf.Pow(1000, _data.incomeUnit) + _config.baseIncome) * _config.rateIncome, 0, out value,
				out unit);
		}

		incomeandUnit.text = TextManager.GetText("Income:") + " (" + ConvertExtensions.GetUnit(unit) + "/s)";
		nextIncome.text = value.ToString("#,##0.00");
		// Rescales the raw income into the unit chosen above so both labels share one suffix. For
		// example, 2500 at unit 1 shown in unit 2 becomes 2500 * 1000^-1 = 2.50.
		value = _data.income * Mathf.Pow(1000, (_data.incomeUnit - unit));
		curIncome.text = value.ToString("#,##0.00");
		// G7 keeps at most seven significant digits of the price.
		cost.text = costStr.Replace("[value]", _data.price.ToString("G7")).Replace("[unit]", ConvertExtensions.GetUnit(_data.priceUnit));

		lvOffline.text = TextManager.GetText(lvOfflineStr).Replace("[x]", _data.levelOff + "");

		if (_data.levelOff > 0)
		{
			if (!offlineText.activeSelf)
				offlineText.SetActive(true);
			notBuyYetOfflineText.text = string.Empty;
			// Offline time grows by baseTime per level: baseTime 2 at levelOff 3 shows 6 now and 8
			// for the next level.
			curTimeOffline.text = (_config.baseTime * _data.levelOff).ToString();
			nextTimeOffline.text = (_config.baseTime * _data.levelOff + _config.baseTime).ToString();
			float valueOff = 0;
			int unitOff = 0;

			CalculatorUnit.UpdateUnit(_data.income * (_config.baseIncomeOffline * _data.levelOff), _data.incomeUnit, out value, out unit);
			CalculatorUnit.UpdateUnit(_data.income * (_config.baseIncomeOffline * (_data.levelOff + 1)), _data.incomeUnit, out valueOff, out unitOff);
			incomeOfflineUnit.text = TextManager.GetText("Income") + "(" + ConvertExtensions.GetUnit(unitOff) + "/s)";
			nextIncomeOff.text = valueOff.ToString("#,##0.00");
			// Moves the current offline income into the next level's unit, so 900 in unit 1 shows
			// as 0.90 when the next value landed in unit 2.
			value *= Mathf.Pow(1000, unit - unitOff);
			curIncomeOff.text = value.ToString("#,##0.00");

			// Level 10 is the offline cap: next-level values and arrows are hidden, and further
			// down the label shows LevelMax and the upgrade button is hidden.
			if (_data.levelOff >= 10)
			{
				nextTimeOffline.text = string.Empty;
				nextIncomeOff.text = string.Empty;

				if (arrowIncomeOffline.gameObject.activeSelf || arrowTimeOffline.gameObject.activeSelf)
				{
					arrowIncomeOffline.gameObject.SetActive(false);
					arrowTimeOffline.gameObject.SetActive(false);
				}
			}
			else if (!arrowIncomeOffline.gameObject.activeSelf || !arrowTimeOffline.gameObject.activeSelf)
			{
				arrowIncomeOffline.gameObject.SetActive(true);
				arrowTimeOffline.gameObject.SetActive(true);
			}
		}
		else
		{
			if (offlineText.activeSelf)
				offlineText.SetActive(false);
			notBuyYetOfflineText.text = TextManager.GetText("No Current Offline Earning");
		}

		if (_data.levelOff >= 10)
		{
			lvOffline.text = TextManager.GetText(lvOfflineStr).Replace("[x]", TextManager.GetText("LevelMax"));
			upgradeOfflineBT.gameObject.SetActive(false);
		}
		else
		{
			upgradeOfflineBT.gameObject.SetActive(true);
		}

		gemOffline.text = TextManager.GetText(gemOfflineStr).Replace("[value]", _config.gem + "");

		// The offline upgrade is clickable only when the investment is owned (level above 0),
		// below the cap, and the gem price passes CanBuyByRuby.
		if (_data.level == 0 || _data.levelOff >= 10 || !Singleton<PlayerInfoManager>.Instance.CanBuyByRuby(_config.gem))
			upgradeOfflineBT.interactable = false;
		else
			upgradeOfflineBT.interactable = true;
	}
}
