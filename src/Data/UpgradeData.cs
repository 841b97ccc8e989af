namespace NorriLix
{
    public class UpgradeData
    {
        public string id;
        public int level;
        public float income;
        public int incomeUnit;
        public float price;
        public int priceUnit;

        /// <summary>
        /// Moves income and price into the largest unit that keeps each value at 1 or more.
        /// </summary>
        public UpgradeData ConvestUpgradeData()
        {
            CalculatorUnit.UpdateUnit(income, incomeUnit, out income, out incomeUnit);
            CalculatorUnit.UpdateUnit(price, priceUnit, out price, out priceUnit);
            return this;
        }
    }
}
