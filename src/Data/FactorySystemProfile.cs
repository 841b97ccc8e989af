/*
 * Holds saved totals and counters. Each money amount pairs a float with its own unit index, and a
 * reset clears everything except the renovation count.
 */
namespace NorriLix
{
    public class FactorySystemProfile : Profile
    {
        public float totalMoney;
        public int unitTotalMoney;
        public float currendMoney;
        public int unitCurrendmoney;
        public float investMoney;
        public int unitInvestMoney;
        public float tapMoney;
        public int unitTapMoney;

        public int totalTaskComplete;
        public int totalParcelOpen;
        public int totalCardOpen;
        public int totalMailOpen;
        public int totalTap;

        public int renovateCount;

        /// <summary>
        /// The renovation count survives a reset.
        /// </summary>
        public override void Reset()
        {
            // The count is kept aside first because base.Reset copies a new instance's fields over
            // this one, renovateCount included.
            int keepRenovateCount = renovateCount;
            base.Reset();
            renovateCount = keepRenovateCount;
        }
    }
}
