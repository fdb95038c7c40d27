using System.Collections.Generic;
using System.Linq;
using AlvaNex.Entities;

namespace AlvaNex.ProtocolServices
{
    public class RelayConfigurationServices : IRelayConfigurationServices
    {
        /// <summary>
        /// Relay config codes 0 to 18 as the device knows them (RecordId Relay1Config..Relay4Config),
        /// with the labels the Dismessa pages show.
        /// </summary>
        private static readonly string[] Names =
        {
            "None", "All Alarms", "All Warnings", "Level High", "WSK P1", "WSK P2", "WSK P1 & P2", "OSK P1", "OSK P2",
            "OSK P1 & P2", "Operating Message", "External Lock P1", "External Lock P2", "Alarm P1", "Alarm P2",
            "Warning P1", "Warning P2", "Service Interval", "Sensor System Alarm"
        };

        public IEnumerable<RelayConfiguration> RelayConfigurations()
        {
            return Names.Select((name, value) => new RelayConfiguration { Name = name, Value = (uint)value }).ToList();
        }
    }
}
