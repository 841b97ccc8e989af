/*
 * Holds the upgrade entries as a plain list, with no lookup by id.
 */
using System.Collections.Generic;

namespace NorriLix
{
    public class UpgradeConfig
    {
        public List<Upgrade> upgrades = new List<Upgrade>();
    }
}
