/*
 * Holds the task reward entries as a plain list, with no lookup.
 */
using System.Collections.Generic;

namespace NorriLix
{
    public class TaskRewardConfig
    {
        public List<Reward> reward = new List<Reward>();
    }
}
