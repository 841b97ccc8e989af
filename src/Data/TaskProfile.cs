namespace NorriLix
{
    /// <summary>
    /// The task being played: its config entry, its reward, and the target it was given when drawn
    /// (completeAmount for counts, completeCost for tap money, from curTotalCost at the draw).
    /// </summary>
    public class TaskProfile : Profile
    {
        public TaskData task;
        public Reward reward;
        public int completeAmount;
        public string newestInvest;
        public Cost completeCost;
        public Cost curTotalCost;
    }
}
