namespace NorriLix
{
    /// <summary>
    /// The look chosen for each firmware item, from level 1.
    /// </summary>
    public class FirmwareSwitchProfile : Profile
    {
        public int consoleLv = 1;
        public int miniConsoleManaLv = 1;
        public int miniConsoleManiLv = 1;
        public int conveyerLv = 1;
        public int tv = 1;
        public int roomLv = 1;
    }
}
