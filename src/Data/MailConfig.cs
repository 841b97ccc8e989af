/*
 * Holds the reward entries for mail boxes as a plain list.
 */
using System.Collections.Generic;

namespace NorriLix
{
    public class MailConfig
    {
        public List<Reward> boxs = new List<Reward>();
    }
}
