/*
 * Holds the saved player currencies: money as a value with a unit index, gems, and a gem box limit
 * that starts at 25 on a new profile.
 */
namespace NorriLix
{
    public class PlayerProfile : Profile
    {
        public float money;
        public int moneyUnit;
        public int gem;
        public int maxGemBox = 25;

        /// <summary>
        /// Gems survive a reset.
        /// </summary>
        public override void Reset()
        {
            int keepGem = gem;
            base.Reset();
            gem = keepGem;
        }
    }
}
