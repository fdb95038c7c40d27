/*
 * Lists the ModulA values for the status tab as plain properties, copied by name from
 * CockpitPumpsModulARootModel. Each name and type here matches a root property, including the
 * ModulA-only PumpVersionType, MediaTemperature, PowerLimit, PowerLimitMax and RelayFunction, so a
 * rename must be made on both sides.
 */
using AlvaNex.Common.Enum.Pumps;

namespace AlvaNex.Common.PageModels.Cockpit.Pump.ModulA
{
    /// <summary>
    /// What the ModulA status tab lists (info, status, settings, alarms); mapped from
    /// CockpitPumpsModulARootModel by name.
    /// </summary>
    public class CockpitPumpsModulAStatusModel
    {
        public string PumpType { get; set; }
        public string PumpVersionType { get; set; }
        public string SwVersion { get; set; }
        public string SerialNumber { get; set; }
        public string ManufactureDate { get; set; }
        /// <summary>
        /// Time and PumpNumber stay long as in the root model; every other number is a double.
        /// </summary>
        public long Time { get; set; }
        public double FlowRate { get; set; }
        public double FlowHeight { get; set; }
        public double MediaTemperature { get; set; }
        public double PowerOutput { get; set; }
        public double Speed { get; set; }
        public double OperatingHours { get; set; }
        public double ElectricalEnergy { get; set; }
        public PumpAdditionalModuleValue AdditionalModule { get; set; }
        public PumpSignalOriginValue SignalOrigin { get; set; }
        public PumpPowerLimitValue PowerLimit { get; set; }
        public PumpRelayFunctionValue RelayFunction { get; set; }
        public PumpDigInValue DigIn1011 { get; set; }
        public PumpTypeOfOperationValue TypeOfOperation { get; set; }
        public PumpControlTypeValue ControlType { get; set; }
        public double NominalValue { get; set; }
        public PumpKeyLockValue KeyLock { get; set; }
        public long PumpNumber { get; set; }
        public PumpModulASwitch1Value Switch1 { get; set; }
        public PumpModulASwitch2Value Switch2 { get; set; }
        public PumpModulASwitch3Value Switch3 { get; set; }
        public double PowerLimitMax { get; set; }
        /// <summary>
        /// Alarm and warning use PumpSystemStatusValue like the root; SystemStatus itself is shown
        /// on the overview model, not here.
        /// </summary>
        public PumpSystemStatusValue CurrentAlarm { get; set; }
        public PumpSystemStatusValue CurrentWarning { get; set; }
    }
}
