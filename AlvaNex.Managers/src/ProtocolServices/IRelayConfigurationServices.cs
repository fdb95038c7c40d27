using System.Collections.Generic;
using AlvaNex.Entities;

namespace AlvaNex.ProtocolServices
{
    /// <summary>
    /// The relay functions a Dismessa relay can be configured with.
    /// </summary>
    public interface IRelayConfigurationServices
    {
        IEnumerable<RelayConfiguration> RelayConfigurations();
    }
}
