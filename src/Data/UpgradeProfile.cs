namespace NorriLix
{
    public class UpgradeProfile : Profile
    {
        /// <summary>
        /// The firmware; level 0 means not started yet.
        /// </summary>
        public UpgradeData upgrades = new UpgradeData();
    }
}
