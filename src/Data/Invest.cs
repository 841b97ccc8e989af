namespace NorriLix
{
    /// <summary>
    /// One shop's config: price and income growth per level, and the offline earning upgrade
    /// (baseTime in minutes per offline level, baseIncomeOffline the share of income earned
    /// offline, gem its price).
    /// </summary>
    public class Invest
    {
        public string id;
        public int level;
        public float basePrice;
        public float ratePrice;
        public float baseIncome;
        public float rateIncome;
        public int baseTime;
        public float baseIncomeOffline;
        public int gem;
    }
}
