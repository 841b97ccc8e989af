namespace NorriLix
{
    public class InvestData
    {
        public string id;
        public int level;
        public int levelOff;
        public float price;
        public int priceUnit;
        public float income;
        public int incomeUnit;

        /// <summary>
        /// Moves income and price into the largest unit that keeps each value at 1 or more.
        /// </summary>
        public InvestData ConvestInvestData()
        {
            CalculatorUnit.UpdateUnit(income, incomeUnit, out income, out incomeUnit);
            CalculatorUnit.UpdateUnit(price, priceUnit, out price, out priceUnit);
            return this;
        }
    }
}
