/*
 * A config holding a list of Reward entries named boxs.
 */
using System.Collections.Generic;

namespace NorriLix
{
    public class BoxConfig
    {
        public List<Reward> boxs = new List<Reward>();
    }
}
