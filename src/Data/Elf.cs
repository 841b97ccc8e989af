namespace NorriLix
{
    /// <summary>
    /// An elf's config; rateBonus is the bonus percent per level.
    /// </summary>
    public class Elf
    {
        public string id;
        public float basePrice;
        public float ratePrice;
        public float baseIncomePerSec;
        public float baseIncomePerClick;
        public float rateIncome;
        public float rateBonus;
    }
}
