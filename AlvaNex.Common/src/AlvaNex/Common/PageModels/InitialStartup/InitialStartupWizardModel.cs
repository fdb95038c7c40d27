/*
 * Holds one value per control unit parameter for the initial-startup wizard and has no logic of
 * its own. Each tagged property pairs a parameter id with a .NET type. In every property here that
 * type equals the property's own type, so changing one means changing the other. Most properties
 * store through SetProperty on a private field. The seven enum-valued auto-properties raise no
 * PropertyChanged, so a change made to them in code is not announced to bound views.
 */
using System;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum;
using AlvaNex.Common.Enum.ControlUnit;
using AlvaNex.Common.Enum.External;
using Prism.Mvvm;

namespace AlvaNex.Common.PageModels.InitialStartup
{
    /// <summary>
    /// The control unit settings edited by the initial-startup wizard (forms 1-6). Every tagged
    /// property is read from and written back to the unit under its ControlUnitParam id; the
    /// properties the wizard pages bind raise PropertyChanged.
    /// </summary>
    public class InitialStartupWizardModel : BindableBase
    {
        /// <summary>
        /// Backing fields, one for each of the 29 notifying properties. Each is written only
        /// through SetProperty, which stores the value and raises PropertyChanged only when the new
        /// value differs from the stored one.
        /// </summary>
        private string _customerInformationName;
        private string _customerInformationPhone;
        private string _customerInformationStreet;
        private string _customerInformationCity;
        private string _customerInformationZipCode;
        private string _customerInformationCountry;
        private string _systemDataConfigurationSystemName;
        private string _systemDataConfigurationMotor1Name;
        private string _systemDataConfigurationMotor2Name;
        private ControlUnitSystemTypeValue _systemDataConfigurationSystemType;
        /// <summary>
        /// Three analog level thresholds, numbered 0 to 2 like their parameter ids.
        /// </summary>
        private double _levelProbeConfigurationLevelAnalogThreshold0;
        private double _levelProbeConfigurationLevelAnalogThreshold1;
        private double _levelProbeConfigurationLevelAnalogThreshold2;
        /// <summary>
        /// Pump 1 and pump 2 fields map to the motor 0 and motor 1 parameter ids.
        /// </summary>
        private double _pumpAndMotorConfigurationMotorRateCurrentPump1;
        private double _pumpAndMotorConfigurationMotorRateCurrentPump2;
        private ControlUnitThermalProtectionStateValue _pumpAndMotorConfigurationThermalProtectionPump1;
        private ControlUnitThermalProtectionStateValue _pumpAndMotorConfigurationThermalProtectionPump2;
        private ControlUnitOskStateValue _pumpAndMotorConfigurationOSK;
        /// <summary>
        /// All timing values are doubles, and this class performs no range check, so a negative or
        /// oversized value is stored as given.
        /// </summary>
        private double _timingConfigurationMotorDelayedOffTime;
        private double _timingConfigurationMotorForceRetentionTime;
        private double _timingConfigurationMotorForceRunningTime;
        private double _timingConfigurationDelayedOnTime;
        private double _timingConfigurationMaxCycles;
        private double _timingConfigurationObserverTimeSpan;
        private double _timingConfigurationObserverRetentionTime;
        private double _timingConfigurationAtexTimeout;
        private double _timingConfigurationAtexLockTimeout;
        /// <summary>
        /// The warning interval is stored independently of the enable state. Nothing here clears or
        /// ignores the interval when warnings are disabled.
        /// </summary>
        private ControlUnitMaintenanceWarningStateValue _maintenanceWarningIsWarningEnable;
        private double _maintenanceWarningIntervalBetweenWarnings;

        /// <summary>
        /// Untagged, so it is not part of the parameter exchange. As a Guid it is Guid.Empty until
        /// assigned.
        /// </summary>
        public Guid SelectedDeviceUuid { get; set; }

        /// <summary>
        /// Customer fields are strings passed through unchanged. A null stays null, because no
        /// property here substitutes a default.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerName, typeof(string))]
        public string CustomerInformationName { get => _customerInformationName; set => SetProperty(ref _customerInformationName, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerPhone, typeof(string))]
        public string CustomerInformationPhone { get => _customerInformationPhone; set => SetProperty(ref _customerInformationPhone, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerStreet, typeof(string))]
        public string CustomerInformationStreet { get => _customerInformationStreet; set => SetProperty(ref _customerInformationStreet, value); }

        /// <summary>
        /// City is tagged with the CustomerLocation id, not a city-named id.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerLocation, typeof(string))]
        public string CustomerInformationCity { get => _customerInformationCity; set => SetProperty(ref _customerInformationCity, value); }

        /// <summary>
        /// The zip code is kept as a string, so a postcode such as 01234 keeps its leading zero.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerZip, typeof(string))]
        public string CustomerInformationZipCode { get => _customerInformationZipCode; set => SetProperty(ref _customerInformationZipCode, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerCountry, typeof(string))]
        public string CustomerInformationCountry { get => _customerInformationCountry; set => SetProperty(ref _customerInformationCountry, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerSystemName, typeof(string))]
        public string SystemDataConfigurationSystemName { get => _systemDataConfigurationSystemName; set => SetProperty(ref _systemDataConfigurationSystemName, value); }

        /// <summary>
        /// Motor1Name reads CustomerMotorType0 and Motor2Name reads CustomerMotorType1, because the
        /// property names count from 1 and the ids count from 0.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerMotorType0, typeof(string))]
        public string SystemDataConfigurationMotor1Name { get => _systemDataConfigurationMotor1Name; set => SetProperty(ref _systemDataConfigurationMotor1Name, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerMotorType1, typeof(string))]
        public string SystemDataConfigurationMotor2Name { get => _systemDataConfigurationMotor2Name; set => SetProperty(ref _systemDataConfigurationMotor2Name, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemType, typeof(ControlUnitSystemTypeValue))]
        public ControlUnitSystemTypeValue SystemDataConfigurationSystemType { get => _systemDataConfigurationSystemType; set => SetProperty(ref _systemDataConfigurationSystemType, value); }

        /// <summary>
        /// This auto-property has no backing field, so assigning it from code after a page has
        /// bound does not refresh that page.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelProbeConfiguration, typeof(LevelProbeConfigurationValue))]
        public LevelProbeConfigurationValue LevelProbeConfigurationValue { get; set; }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelAnalogThreshold0Current, typeof(double))]
        public double LevelProbeConfigurationLevelAnalogThreshold0 { get => _levelProbeConfigurationLevelAnalogThreshold0; set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold0, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelAnalogThreshold1Current, typeof(double))]
        public double LevelProbeConfigurationLevelAnalogThreshold1 { get => _levelProbeConfigurationLevelAnalogThreshold1; set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold1, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelAnalogThreshold2Current, typeof(double))]
        public double LevelProbeConfigurationLevelAnalogThreshold2 { get => _levelProbeConfigurationLevelAnalogThreshold2; set => SetProperty(ref _levelProbeConfigurationLevelAnalogThreshold2, value); }

        /// <summary>
        /// The number of pumps is read under SystemDoubleMotor as a
        /// ControlUnitSystemDoubleMotorValue, not as a count. Like the other auto-properties, it
        /// raises no change notification.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemDoubleMotor, typeof(ControlUnitSystemDoubleMotorValue))]
        public ControlUnitSystemDoubleMotorValue PumpAndMotorConfigurationNumberOfPumpValue { get; set; }

        /// <summary>
        /// Pump1 uses SystemMotorMode0 and Pump2 uses SystemMotorMode1. This is the same one-step
        /// shift as the motor names, rated currents and thermal protection.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemMotorMode0, typeof(ControlUnitMotorModeValue))]
        public ControlUnitMotorModeValue PumpAndMotorConfigurationSystemMotorModePump1Value { get; set; }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemMotorMode1, typeof(ControlUnitMotorModeValue))]
        public ControlUnitMotorModeValue PumpAndMotorConfigurationSystemMotorModePump2Value { get; set; }

        /// <summary>
        /// Rated currents are stored as given; no conversion or limit is applied here.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRatedCurrentMotor0, typeof(double))]
        public double PumpAndMotorConfigurationMotorRateCurrentPump1 { get => _pumpAndMotorConfigurationMotorRateCurrentPump1; set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump1, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRatedCurrentMotor1, typeof(double))]
        public double PumpAndMotorConfigurationMotorRateCurrentPump2 { get => _pumpAndMotorConfigurationMotorRateCurrentPump2; set => SetProperty(ref _pumpAndMotorConfigurationMotorRateCurrentPump2, value); }

        /// <summary>
        /// Thermal protection for pumps 1 and 2 is read from MotorWskMotor0Enable and
        /// MotorWskMotor1Enable respectively.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorWskMotor0Enable, typeof(ControlUnitThermalProtectionStateValue))]
        public ControlUnitThermalProtectionStateValue PumpAndMotorConfigurationThermalProtectionPump1 { get => _pumpAndMotorConfigurationThermalProtectionPump1; set => SetProperty(ref _pumpAndMotorConfigurationThermalProtectionPump1, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorWskMotor1Enable, typeof(ControlUnitThermalProtectionStateValue))]
        public ControlUnitThermalProtectionStateValue PumpAndMotorConfigurationThermalProtectionPump2 { get => _pumpAndMotorConfigurationThermalProtectionPump2; set => SetProperty(ref _pumpAndMotorConfigurationThermalProtectionPump2, value); }

        /// <summary>
        /// A single OSK state covers the unit; no per-pump id exists for it in this model.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorOskEnable, typeof(ControlUnitOskStateValue))]
        public ControlUnitOskStateValue PumpAndMotorConfigurationOSK { get => _pumpAndMotorConfigurationOSK; set => SetProperty(ref _pumpAndMotorConfigurationOSK, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorDelayedOffTime, typeof(double))]
        public double TimingConfigurationMotorDelayedOffTime { get => _timingConfigurationMotorDelayedOffTime; set => SetProperty(ref _timingConfigurationMotorDelayedOffTime, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorForceRetentionTime, typeof(double))]
        public double TimingConfigurationMotorForceRetentionTime { get => _timingConfigurationMotorForceRetentionTime; set => SetProperty(ref _timingConfigurationMotorForceRetentionTime, value); }

        /// <summary>
        /// The property is named ForceRunningTime, but its id is MotorForceRunningOnTime.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorForceRunningOnTime, typeof(double))]
        public double TimingConfigurationMotorForceRunningTime { get => _timingConfigurationMotorForceRunningTime; set => SetProperty(ref _timingConfigurationMotorForceRunningTime, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorDelayedOnTime, typeof(double))]
        public double TimingConfigurationDelayedOnTime { get => _timingConfigurationDelayedOnTime; set => SetProperty(ref _timingConfigurationDelayedOnTime, value); }

        /// <summary>
        /// MaxCycles holds a count but is typed double in both the property and the attribute.
        /// Moving it to an integer type requires changing the attribute's type argument as well.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRuntimeObserverMaxCycle, typeof(double))]
        public double TimingConfigurationMaxCycles { get => _timingConfigurationMaxCycles; set => SetProperty(ref _timingConfigurationMaxCycles, value); }

        /// <summary>
        /// The three runtime-observer values are max cycles, timespan and retention.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRuntimeObserverTimespan, typeof(double))]
        public double TimingConfigurationObserverTimeSpan { get => _timingConfigurationObserverTimeSpan; set => SetProperty(ref _timingConfigurationObserverTimeSpan, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRuntimeObserverRetention, typeof(double))]
        public double TimingConfigurationObserverRetentionTime { get => _timingConfigurationObserverRetentionTime; set => SetProperty(ref _timingConfigurationObserverRetentionTime, value); }

        /// <summary>
        /// The ATEX timeout and the ATEX lock timeout are separate parameters, each stored as a
        /// double.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorAtexTimeout, typeof(double))]
        public double TimingConfigurationAtexTimeout { get => _timingConfigurationAtexTimeout; set => SetProperty(ref _timingConfigurationAtexTimeout, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorAtexTimeoutLock, typeof(double))]
        public double TimingConfigurationAtexLockTimeout { get => _timingConfigurationAtexLockTimeout; set => SetProperty(ref _timingConfigurationAtexLockTimeout, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemMaintenanceWarningEnable, typeof(ControlUnitMaintenanceWarningStateValue))]
        public ControlUnitMaintenanceWarningStateValue MaintenanceWarningIsWarningEnable { get => _maintenanceWarningIsWarningEnable; set => SetProperty(ref _maintenanceWarningIsWarningEnable, value); }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemMaintenanceWarningInterval, typeof(double))]
        public double MaintenanceWarningIntervalBetweenWarnings { get => _maintenanceWarningIntervalBetweenWarnings; set => SetProperty(ref _maintenanceWarningIntervalBetweenWarnings, value); }

        /// <summary>
        /// The three relay configurations are numbered 0 to 2 like their ids. As auto-properties,
        /// they raise no PropertyChanged.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mCustomRelay0Configuration, typeof(ControlUnitCustomRelayConfigurationValue))]
        public ControlUnitCustomRelayConfigurationValue RelayConfigurationRelay0Value { get; set; }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mCustomRelay1Configuration, typeof(ControlUnitCustomRelayConfigurationValue))]
        public ControlUnitCustomRelayConfigurationValue RelayConfigurationRelay1Value { get; set; }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mCustomRelay2Configuration, typeof(ControlUnitCustomRelayConfigurationValue))]
        public ControlUnitCustomRelayConfigurationValue RelayConfigurationRelay2Value { get; set; }
    }
}
