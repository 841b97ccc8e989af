namespace NorriLix
{
    public class SpecialAbilitiesProfile : Profile
    {
        public bool HaveAutoTapper;
        public bool HaveDoubleCoin;
        public bool HaveDoubleGem;
        /// <summary>
        /// Seconds of holding tap left.
        /// </summary>
        public float HoldingTapTime;
    }
}
