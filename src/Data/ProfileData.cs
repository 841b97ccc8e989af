/*
 * Each amount is a float with its own unit index; ElfContoller normalises them with
 * CalculatorUnit.UpdateUnit after it changes them.
 */
namespace NorriLix
{
    /// <summary>
    /// One elf's saved state.
    /// </summary>
    public class ProfileData
    {
        public string id;
        public int level;
        public float incomePerSec;
        public int incomePerSecUnit;
        public float incomePerClick;
        public int incomePerClickUnit;
        public float price;
        public int priceUnit;
    }
}
