using System.Collections.Generic;

namespace NorriLix
{
    public class InvestProfile : Profile
    {
        public List<InvestData> invests = new List<InvestData>();
        /// <summary>
        /// UTC ticks of the moment the game last went to the background or quit.
        /// </summary>
        public long offlineTime;
    }
}
