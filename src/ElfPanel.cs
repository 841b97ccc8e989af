/*
 * Fills an elf upgrade panel from one elf's profile. The id picks the elf's config, sprite and
 * bonus label. Income per second and per tap are then shown as current and next-level values in
 * one shared unit, with the bonus and the price beside them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElfPanel : MonoBehaviour
{
	public Text lv;
	[Header("Income")]
	public Text unitIncome;
	public Text curIncome;
	public Text nextIncome;
	[Header("Earns")]
	public Text unitTap;
	public Text curTap;
	public Text nextTap;
	[Header("bonus")]
	public Text bonusText;
	public Text curbonus;
	public Text nextbonus;
	[Space(10)]
	public Text cost;
	public Image imgElf;
	public Sprite spriteMana;
	public Sprite spriteMani;

	NorriLix.Elf Config;

	void Start ()
	{
	}

	public void SetUI(NorriLix.ProfileData data)
	{
		lv.text = data.level.ToString ();
		// Only "mana" and "mani" set Config and the sprite; any other id leaves them as an earlier
		// call set them.
		if (data.id == "mana") {
			Config = Singleton<ElfContoller>.Instance.manaConfig;
			imgElf.sprite = spriteMana;
			bonusText.text = TextManager.GetText ("BonusTap:");
		} else if (data.id == "mani") {
			Config = Singleton<ElfContoller>.Instance.maniConfig;
			imgElf.sprite = spriteMani;
			bonusText.text = TextManager.GetText ("Bonusincome:");
		}

		float curValue = 0;
		int curUnitCode = 0;

		// Above unit 3 the rate is applied in the value's own unit and no base is added. Otherwise
		// the value is flattened to unit 0 first: 2.5 at unit 1 with base 10 and rate 2 gives
		// (2500 + 10) * 2 = 5020, and UpdateUnit then returns the shown value and unit.
		if (data.incomePerSecUnit > 3) {
			CalculatorUnit.UpdateUnit (data.incomePerSec * Config.rateIncome, data.incomePerSecUnit, out curValue, out curUnitCode);
		} else {
			CalculatorUnit.UpdateUnit ((data.incomePerSec * Mathf.Pow (1000, data.incomePerSecUnit) + Config.baseIncomePerSec) * Config.rateIncome, 0, out curValue, out curUnitCode);
		}
		unitIncome.text = "("+curUnitCode.GetUnit()+"/s)";
		nextIncome.text = curValue.ToString ("#,##0.00");
		// The current value is re-expressed in the next value's unit so both share one label; 2.5
		// at unit 1 shown against unit 2 becomes 0.0025.
		curValue = data.incomePerSec * Mathf.Pow (1000, data.incomePerSecUnit - curUnitCode);
		curIncome.text = curValue.ToString ("#,##0.00");

		if (data.incomePerClickUnit > 3) {
			CalculatorUnit.UpdateUnit (data.incomePerClick * Config.rateIncome, data.incomePerClickUnit, out curValue, out curUnitCode);
		} else {
			CalculatorUnit.UpdateUnit ((data.incomePerClick * Mathf.Pow (1000, data.incomePerClickUnit) + Config.baseIncomePerClick) * Config.rateIncome, 0, out curValue, out curUnitCode);
		}

		unitTap.text = "(" + curUnitCode.GetUnit () + "/" + TextManager.GetText ("Tap") + ")";
		nextTap.text = curValue.ToString ("#,##0.00");
		curValue = data.incomePerClick * Mathf.Pow (1000, data.incomePerClickUnit - curUnitCode);
		curTap.text = curValue.ToString ("#,##0.00");

		// The bonus is linear in level: level 4 with rateBonus 2 shows 8 now and 10 next.
		curbonus.text = (data.level * Config.rateBonus).ToString ();
		nextbonus.text = ((data.level + 1) * Config.rateBonus).ToString ();

		cost.text = data.price.ToString ("G7") + data.priceUnit.GetUnit ();
	}
}
