namespace NorriLix
{
    /// <summary>
    /// A decoration: Id names its scene object, ItemName its sprite and text, Position the spot it
    /// shares with others (one shown per spot), GoldBonus its coin bonus in percent.
    /// </summary>
    public class Decoration
    {
        public string Id;
        public string ItemName;
        public string Position;
        public int GoldBonus;
    }
}
