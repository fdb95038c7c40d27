using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;

namespace AlvaNex.Common.PageModels.Cockpit.Pump.VariAE
{
    /// <summary>
    /// Everything read from a VariA / VariA-E pump: the shared pump values plus the VariA-only
    /// ones. Filled by CockpitPumpsVariAeManager through the PumpVariAParam attributes.
    /// </summary>
    public class CockpitPumpsVariAERootModel : CockpitPumpRootModel
    {
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.Relay1, typeof(PumpRelayFunctionValue))]
        public PumpRelayFunctionValue Relay1 { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.Relay2, typeof(PumpRelayFunctionValue))]
        public PumpRelayFunctionValue Relay2 { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.DigIn1015, typeof(PumpDigInValue))]
        public PumpDigInValue DigIn1015 { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.DigIn1016, typeof(PumpDigInValue))]
        public PumpDigInValue DigIn1016 { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.Switch4, typeof(ParametersBoolValue))]
        public ParametersBoolValue Switch4 { get; set; }
    }
}
