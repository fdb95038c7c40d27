/*
 * Contract that returns the set of relay configurations.
 */
using System.Collections.Generic;
using AlvaNex.Entities;

namespace AlvaNex.Managers
{
    public interface IRelayConfigurationManager
    {
        IEnumerable<RelayConfiguration> RelayConfigurations();
    }
}
