namespace NorriLix
{
    /// <summary>
    /// A reward that can be drawn: its kind, the roll threshold (luck) it covers, amount and
    /// duration, and the text keys shown for it and for it doubled or cancelled.
    /// </summary>
    public class Reward
    {
        public string reward;
        public int luck;
        public int amount;
        public int timeInSec;
        public string detail;
        public string detailUpgrade;

        public Reward Copy()
        {
            return (Reward)MemberwiseClone();
        }
    }
}
