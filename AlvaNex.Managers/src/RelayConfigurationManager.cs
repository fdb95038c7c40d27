using System.Collections.Generic;
using AlvaNex.Entities;
using AlvaNex.ProtocolServices;

namespace AlvaNex.Managers
{
    /// <summary>
    /// Passes the relay configuration list through from the protocol service.
    /// </summary>
    public class RelayConfigurationManager : IRelayConfigurationManager
    {
        private readonly IRelayConfigurationServices _relayConfigurationServices;

        /// <summary>
        /// Initializes the <see cref="RelayConfigurationManager"/>.
        /// </summary>
        /// <param name="relayConfigurationServices">The relayConfigurationServices.</param>
        public RelayConfigurationManager(
            IRelayConfigurationServices relayConfigurationServices)
        {
            _relayConfigurationServices = relayConfigurationServices;
        }

        /// <summary>
        /// Method to determine relay configurations.
        /// </summary>
        /// <returns>The list of relay configurations.</returns>
        public IEnumerable<RelayConfiguration> RelayConfigurations()
        {
            return _relayConfigurationServices.RelayConfigurations();
        }
    }
}
