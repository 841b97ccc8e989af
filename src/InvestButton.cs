/*
 * Shows an InvestData entry's level and its price, with the price followed by the unit name from
 * ConvertExtensions.GetUnit.
 */
using UnityEngine;
using UnityEngine.UI;
using NorriLix;

public class InvestButton : MonoBehaviour{

    public Text lvText;

    public Text moneyText;

    public Text incomeText;

    private void Awake()
    {
    }
    void Start () {
       if (lvText == null) Debug.LogError("GetComponent");
    }
    private void Update()
    {
    }

    public void SetUI(InvestData data)
    {
        lvText.text = data.level.ToString();
        // G7 keeps at most seven significant digits, so a price of 1234567.8 shows as 1234568.
        moneyText.text = data.price.ToString("G7") + " " + ConvertExtensions.GetUnit(data.priceUnit);
    }

}
