/*
 * Declares the pump values that ModulA and VariA(-E) lines share, with no logic beyond attributes.
 * The managers match properties on these ids, and each attribute's GetValue returns null unless
 * the id case is its own line, ModulA or VariA, and otherwise converts the value to the
 * attribute's Type. Every Type here equals its property's type, and no attribute sets CanWrite, so
 * none of these values is marked to be sent back.
 */
using System;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;

namespace AlvaNex.Common.PageModels.Cockpit.Pump
{
    /// <summary>
    /// The values ModulA and VariA(-E) pumps share. Each property carries the parameter id of both
    /// pump lines; the ModulA and VariA managers each read only their own attribute.
    /// </summary>
    public class CockpitPumpRootModel
    {
        /// <summary>
        /// SelectedDeviceUuid carries no attribute, so no parameter conversion fills it; it stays
        /// Guid.Empty until set directly.
        /// </summary>
        public Guid SelectedDeviceUuid { get; set; }

        /// <summary>
        /// String properties take the device's text, or a number written in the invariant culture,
        /// e.g. raw 42 becomes "42"; any other value case gives null.
        /// </summary>
        [PumpModulAParam(ExternalPumpModulAParameterIdValue.Pumptype, typeof(string))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.PumpType, typeof(string))]
        public string PumpType { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.SwVersion, typeof(string))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.SwVersion, typeof(string))]
        public string SwVersion { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.SerialNumber, typeof(string))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.SerialNumber, typeof(string))]
        public string SerialNumber { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.ManufactureDate, typeof(string))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.ManufactureDate, typeof(string))]
        public string ManufactureDate { get; set; }

        /// <summary>
        /// Time is a long, so the raw number passes through unchanged, with no step scaling.
        /// </summary>
        [PumpModulAParam(ExternalPumpModulAParameterIdValue.Time, typeof(long))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.Time, typeof(long))]
        public long Time { get; set; }

        /// <summary>
        /// Doubles are raw steps times the step rounded to 5 decimals, e.g. raw 1234 with step 0.01
        /// gives 12.34; with no scaling or a zero step the raw number is kept, so 1234 stays 1234.
        /// </summary>
        [PumpModulAParam(ExternalPumpModulAParameterIdValue.FlowRate, typeof(double))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.FlowRate, typeof(double))]
        public double FlowRate { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.FlowHeight, typeof(double))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.FlowHeight, typeof(double))]
        public double FlowHeight { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.PowerOutput, typeof(double))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.PowerOutput, typeof(double))]
        public double PowerOutput { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.Speed, typeof(double))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.Speed, typeof(double))]
        public double Speed { get; set; }

        /// <summary>
        /// OperatingHours and ElectricalEnergy take the same double path, so the result is rounded
        /// to 5 decimals after scaling.
        /// </summary>
        [PumpModulAParam(ExternalPumpModulAParameterIdValue.OperatingHours, typeof(double))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.OperatingHours, typeof(double))]
        public double OperatingHours { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.ElectricalEnergy, typeof(double))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.ElectricalEnergy, typeof(double))]
        public double ElectricalEnergy { get; set; }

        /// <summary>
        /// Enum properties are built with Enum.ToObject from the raw number, which does not check
        /// that a named member exists, so an unknown code still arrives as that numeric enum value.
        /// </summary>
        [PumpModulAParam(ExternalPumpModulAParameterIdValue.AdditionalModule, typeof(PumpAdditionalModuleValue))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.AdditionalModule, typeof(PumpAdditionalModuleValue))]
        public PumpAdditionalModuleValue AdditionalModule { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.SignalOrigin, typeof(PumpSignalOriginValue))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.SignalOrigin, typeof(PumpSignalOriginValue))]
        public PumpSignalOriginValue SignalOrigin { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.DigIn1011, typeof(PumpDigInValue))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.DigIn1011, typeof(PumpDigInValue))]
        public PumpDigInValue DigIn1011 { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.TypeOfOperation, typeof(PumpTypeOfOperationValue))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.TypeOfOperation, typeof(PumpTypeOfOperationValue))]
        public PumpTypeOfOperationValue TypeOfOperation { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.ControlType, typeof(PumpControlTypeValue))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.ControlType, typeof(PumpControlTypeValue))]
        public PumpControlTypeValue ControlType { get; set; }

        /// <summary>
        /// NominalValue follows the double path too, scaled by the step sent with it.
        /// </summary>
        [PumpModulAParam(ExternalPumpModulAParameterIdValue.NominalValue, typeof(double))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.NominalValue, typeof(double))]
        public double NominalValue { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.KeyLock, typeof(PumpKeyLockValue))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.KeyLock, typeof(PumpKeyLockValue))]
        public PumpKeyLockValue KeyLock { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.PumpNumber, typeof(long))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.PumpNumber, typeof(long))]
        public long PumpNumber { get; set; }

        /// <summary>
        /// The VariA attributes for Switch1 to Switch3 name the PumpModulASwitch enums as well, so
        /// raw numbers from both lines are read against the ModulA member values.
        /// </summary>
        [PumpModulAParam(ExternalPumpModulAParameterIdValue.Switch1, typeof(PumpModulASwitch1Value))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.Switch1, typeof(PumpModulASwitch1Value))]
        public PumpModulASwitch1Value Switch1 { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.Switch2, typeof(PumpModulASwitch2Value))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.Switch2, typeof(PumpModulASwitch2Value))]
        public PumpModulASwitch2Value Switch2 { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.Switch3, typeof(PumpModulASwitch3Value))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.Switch3, typeof(PumpModulASwitch3Value))]
        public PumpModulASwitch3Value Switch3 { get; set; }

        /// <summary>
        /// CurrentAlarm, CurrentWarning and SystemStatus share PumpSystemStatusValue, so one enum
        /// decodes all three raw codes.
        /// </summary>
        [PumpModulAParam(ExternalPumpModulAParameterIdValue.CurrentAlarm, typeof(PumpSystemStatusValue))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.CurrentAlarm, typeof(PumpSystemStatusValue))]
        public PumpSystemStatusValue CurrentAlarm { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.CurrentWarning, typeof(PumpSystemStatusValue))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.CurrentWarning, typeof(PumpSystemStatusValue))]
        public PumpSystemStatusValue CurrentWarning { get; set; }

        [PumpModulAParam(ExternalPumpModulAParameterIdValue.SystemStatus, typeof(PumpSystemStatusValue))]
        [PumpVariAParam(ExternalPumpVariAParameterIdValue.SystemStatus, typeof(PumpSystemStatusValue))]
        public PumpSystemStatusValue SystemStatus { get; set; }
    }
}
