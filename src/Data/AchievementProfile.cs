using System.Collections.Generic;

namespace NorriLix
{
    /// <summary>
    /// Saved achievement progress: one value per achievement type, plus the money reached (a value
    /// and unit pair) and the number of shops bought.
    /// </summary>
    public class AchievementProfile : Profile
    {
        public List<AchievementProgress> progress = new List<AchievementProgress>();
        public float money;
        public int moneyUnit;
        public int investCount;
    }

    public class AchievementProgress
    {
        public AchievementType type;
        public int value;
    }
}
