namespace NorriLix
{
    /// <summary>
    /// Start values of an upgrade and its growth per level: income and price are added flat,
    /// variantIncom and variantPrite are percentages.
    /// </summary>
    public class Upgrade
    {
        public string id;
        public int level;
        public int income;
        public int price;
        public int variantIncom;
        public int variantPrite;
    }
}
