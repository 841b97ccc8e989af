/*
 * Writes the player's money, total investment income and ruby count into three Text fields. Money
 * and income are shown with two decimals, group separators and the unit name; for example, 1234.5
 * shows as "1,234.50" in an English culture.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : Singleton<UIController>
{
	public Text moneyText;
	public Text rubeText;
	public Text investmentText;

	public void UpdateMoneyText()
	{
		moneyText.text = PlayerInfoManager.Instance.money.value.ToString("#,##0.00") + " " + ConvertExtensions.GetUnit(PlayerInfoManager.Instance.money.unit);
        allIncome = InvestmentController.Instance.GetAllIncome;
		investmentText.text = allIncome.value.ToString("#,##0.00") + " " + ConvertExtensions.GetUnit(allIncome.unit);
        rubeText.text = PlayerInfoManager.Instance.ruby.ToString();
    }
    Cost allIncome = new Cost();
    void Start()
	{
		if (moneyText == null)
		{
			// The object named "MoneyText" is searched for only when the inspector slot is empty.
			moneyText = GameObject.Find("MoneyText").GetComponent<Text>();
		}
		UpdateMoneyText();
	}
}
