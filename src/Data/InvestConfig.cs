using System.Collections.Generic;

namespace NorriLix
{
    public class InvestConfig
    {
        public List<Invest> invests = new List<Invest>();

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public Invest GetInvestById(string id)
        {
            return invests.Find(invest => invest.id == id);
        }
    }
}
