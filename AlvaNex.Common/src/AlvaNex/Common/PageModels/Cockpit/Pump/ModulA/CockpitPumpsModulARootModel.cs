using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;

namespace AlvaNex.Common.PageModels.Cockpit.Pump.ModulA
{
    /// <summary>
    /// Everything read from a ModulA pump: the shared pump values plus the ModulA-only ones.
    /// Filled by CockpitPumpsModulAManager through the PumpModulAParam attributes.
    /// </summary>
    public class CockpitPumpsModulARootModel : CockpitPumpRootModel
    {
        [PumpModulAParam(ExternalPumpModulAParameterIdValue.PumpVersionType, typeof(string))]
        public string PumpVersionType { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.MediaTemperature, typeof(double))]
        public double MediaTemperature { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.PowerLimitEn, typeof(PumpPowerLimitValue))]
        public PumpPowerLimitValue PowerLimit { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.PowerLimitMax, typeof(double))]
        public double PowerLimitMax { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.RelayFunction, typeof(PumpRelayFunctionValue))]
        public PumpRelayFunctionValue RelayFunction { get; set; }
    }
}
