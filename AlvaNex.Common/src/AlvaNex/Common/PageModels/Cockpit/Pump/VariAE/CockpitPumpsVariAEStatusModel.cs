/*
 * Plain data holder for the VariA-E status tab. It has no logic, and because it neither derives
 * from BindableBase nor implements change notification, setting a property after a view has bound
 * to it does not update that view.
 */
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;

namespace AlvaNex.Common.PageModels.Cockpit.Pump.VariAE
{
    /// <summary>
    /// What the VariA-E status tab lists (info, status, settings, alarms); mapped from
    /// CockpitPumpsVariAERootModel by name.
    /// </summary>
    public class CockpitPumpsVariAEStatusModel
    {
        public string PumpType { get; set; }
        public string SwVersion { get; set; }
        public string SerialNumber { get; set; }
        public string ManufactureDate { get; set; }
        public long Time { get; set; }
        public double FlowRate { get; set; }
        public double FlowHeight { get; set; }
        public double PowerOutput { get; set; }
        public double Speed { get; set; }
        public double OperatingHours { get; set; }
        public double ElectricalEnergy { get; set; }
        public PumpAdditionalModuleValue AdditionalModule { get; set; }
        public PumpSignalOriginValue SignalOrigin { get; set; }
        /// <summary>
        /// Relay1, Relay2, DigIn1015, DigIn1016 and Switch4 have the same names and types as the
        /// VariA-only properties of CockpitPumpsVariAERootModel, so renaming one side without the
        /// other breaks that correspondence.
        /// </summary>
        public PumpRelayFunctionValue Relay1 { get; set; }
        public PumpRelayFunctionValue Relay2 { get; set; }
        public PumpDigInValue DigIn1011 { get; set; }
        public PumpDigInValue DigIn1015 { get; set; }
        public PumpDigInValue DigIn1016 { get; set; }
        public PumpTypeOfOperationValue TypeOfOperation { get; set; }
        public PumpControlTypeValue ControlType { get; set; }
        public double NominalValue { get; set; }
        public PumpKeyLockValue KeyLock { get; set; }
        public long PumpNumber { get; set; }
        public PumpModulASwitch1Value Switch1 { get; set; }
        public PumpModulASwitch2Value Switch2 { get; set; }
        public PumpModulASwitch3Value Switch3 { get; set; }
        /// <summary>
        /// Switch4 is a ParametersBoolValue, while Switch1 to Switch3 use the ModulA switch enums.
        /// </summary>
        public ParametersBoolValue Switch4 { get; set; }
        /// <summary>
        /// Alarm and warning share PumpSystemStatusValue, the same type the pump log rows use for
        /// their alarm and warning status.
        /// </summary>
        public PumpSystemStatusValue CurrentAlarm { get; set; }
        public PumpSystemStatusValue CurrentWarning { get; set; }
    }
}
