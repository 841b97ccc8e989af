namespace NorriLix
{
    /// <summary>
    /// A task: id openBox, openCard, upgrade or tab; condition picks what upgrade or tab counts;
    /// difficulty 1 to 3 unlocks with the firmware level; amount is how much more is needed.
    /// </summary>
    public class TaskData
    {
        public string id;
        public string condition;
        public int difficulty;
        public int amount;
    }
}
