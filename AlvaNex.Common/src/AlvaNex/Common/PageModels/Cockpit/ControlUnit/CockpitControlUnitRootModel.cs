/*
 * Holds the values a cockpit page shows for one selected control unit: identity and version data,
 * customer data, system state, motors, level sensing, relays, datalink, buttons, statistics, and a
 * set of command flags. Most parameter properties carry a ControlUnitParam attribute that names an
 * ExternalControlUnitParameterIdValue and a value type, so the attribute links a property to a
 * device parameter, not the property name. Every setter goes through Prism's SetProperty, which
 * stores the value and raises PropertyChanged only when it differs from the current one. The
 * backing fields come last, and their initializers give the model a full set of values before any
 * device data arrives.
 */
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum;
using AlvaNex.Common.Enum.ControlUnit;
using AlvaNex.Common.Enum.External;
using Prism.Mvvm;
using System;

namespace AlvaNex.Common.PageModels.Cockpit.ControlUnit
{
    /// <summary>
    /// Deriving from BindableBase makes the model an INotifyPropertyChanged source, so bindings
    /// refresh when a setter stores a new value. PropertyChanged is raised on whatever thread runs
    /// the setter, because the base class does not marshal it. No setter validates or clamps its
    /// input. Negative numbers, NaN, null strings and enum values outside the declared members are
    /// all stored and announced like any other value.
    /// </summary>
    public class CockpitControlUnitRootModel : BindableBase
    {
        // ############     UID + Device informations     ############
        private Guid _selectedDeviceUuid;
        /// <summary>
        /// Unlike the parameter properties, this one has no ControlUnitParam attribute, so it is
        /// not tied to any parameter id. Its backing field sits beside it rather than in the block
        /// at the end. Until something assigns it, it holds Guid.Empty, and writing Guid.Empty
        /// again raises no notification because SetProperty sees no change.
        /// </summary>
        public Guid SelectedDeviceUuid { get { return _selectedDeviceUuid; } set { SetProperty(ref _selectedDeviceUuid, value); } }

        /// <summary>
        /// Every attributed property follows this shape: the attribute pairs a parameter id with a
        /// type, and the getter and setter wrap one private field. In every attribute in this class
        /// the declared type matches the property type, for example double here and string for the
        /// version fields. Ids and counters are stored as double, which represents whole numbers
        /// exactly only up to 2^53 (9,007,199,254,740,992).
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CmnProductId, typeof(double))]
        public double CmnProductID { get { return _cmnProductID; } set { SetProperty(ref _cmnProductID, value); } }

        /// <summary>
        /// The profile ids start at 1 from their field initializers, not at 0. Writing 1 before any
        /// device value arrives therefore produces no PropertyChanged, since SetProperty compares
        /// against the initial 1 and finds them equal.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CmnSystemParameterProfileId, typeof(double))]
        public double CmnSystemParameterProfileID { get { return _cmnSystemParameterProfileID; } set { SetProperty(ref _cmnSystemParameterProfileID, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CmnSystemEventProfileId, typeof(double))]
        public double CmnSystemEventProfileID { get { return _cmnSystemEventProfileID; } set { SetProperty(ref _cmnSystemEventProfileID, value); } }

        /// <summary>
        /// The property name says SystemFirmwareVersion, but the attribute id is CmnFwVersion.
        /// Renaming the property does not change which parameter it maps to, though it does change
        /// the name raised in PropertyChanged. String comparison in SetProperty is ordinal and
        /// case-sensitive, so resending identical text is silent, while text that differs only in
        /// case notifies.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CmnFwVersion, typeof(string))]
        public string CmnSystemFirmwareVersion { get { return _cmnSystemFirmwareVersion; } set { SetProperty(ref _cmnSystemFirmwareVersion, value); } }

        /// <summary>
        /// The signature is kept as the exact text it was set to. Nothing here parses it as a
        /// number, so formatting differences such as letter case count as a change.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CmnFwSignature, typeof(string))]
        public string CmnSystemFirmwareSignature { get { return _cmnSystemFirmwareSignature; } set { SetProperty(ref _cmnSystemFirmwareSignature, value); } }

        /// <summary>
        /// LogSize starts at 1500 from its initializer, while LogCount and LogIndex have no
        /// initializer and start at 0. No relationship among the three is enforced here. An index
        /// above the count, or a count above the size, is stored as given.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.LogSize, typeof(double))]
        public double LogSize { get { return _logSize; } set { SetProperty(ref _logSize, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LogCount, typeof(double))]
        public double LogCount { get { return _logCount; } set { SetProperty(ref _logCount, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LogIndex, typeof(double))]
        public double LogIndex { get { return _logIndex; } set { SetProperty(ref _logIndex, value); } }

        /// <summary>
        /// The four version strings, RTOS, HAL, CMSIS and BDLC, are independent text values with
        /// initial text of their own. None is derived from the firmware version above.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.VersionRtos, typeof(string))]
        public string RTOSVersion { get { return _rtosVersion; } set { SetProperty(ref _rtosVersion, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.VersionHal, typeof(string))]
        public string HALVersion { get { return _halVersion; } set { SetProperty(ref _halVersion, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.VersionCmsis, typeof(string))]
        public string CMSISVersion { get { return _cmsisVersion; } set { SetProperty(ref _cmsisVersion, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.VersionBdlc, typeof(string))]
        public string BDLCVersion { get { return _bdlcVersion; } set { SetProperty(ref _bdlcVersion, value); } }

        /// <summary>
        /// The factory block mixes types. The product name, item number, serial number and assembly
        /// time are strings, and the order number is a double starting at 0. Because the attribute
        /// declares FactoryAssemblyTime as string, the value stays text in this model even though
        /// its initial content is all digits.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.FactoryProductName, typeof(string))]
        public string FactoryProductName { get { return _factoryProductName; } set { SetProperty(ref _factoryProductName, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.FactoryItemNumber, typeof(string))]
        public string FactoryItemNumber { get { return _factoryItemNumber; } set { SetProperty(ref _factoryItemNumber, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.FactorySerialNumber, typeof(string))]
        public string FactorySerialNumber { get { return _factorySerialNumber; } set { SetProperty(ref _factorySerialNumber, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.FactoryAssemblyTime, typeof(string))]
        public string FactoryAssemblyTime { get { return _factoryAssemblyTime; } set { SetProperty(ref _factoryAssemblyTime, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.FactoryOrderNumber, typeof(double))]
        public double FactoryOrderNumber { get { return _factoryOrderNumber; } set { SetProperty(ref _factoryOrderNumber, value); } }

        /// <summary>
        /// Each customer field is a separate string with its own parameter id. Nothing ties them
        /// together, so updating one address part leaves the others untouched.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerName, typeof(string))]
        public string CustomerName { get { return _customerName; } set { SetProperty(ref _customerName, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerPhone, typeof(string))]
        public string CustomerPhoneNumber { get { return _customerPhoneNumber; } set { SetProperty(ref _customerPhoneNumber, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerStreet, typeof(string))]
        public string CustomerStreet { get { return _customerStreet; } set { SetProperty(ref _customerStreet, value); } }

        /// <summary>
        /// The property is named CustomerCity, but its attribute uses the CustomerLocation id.
        /// Anyone searching by parameter id has to follow the attribute, not the name.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerLocation, typeof(string))]
        public string CustomerCity { get { return _customerCity; } set { SetProperty(ref _customerCity, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerZip, typeof(string))]
        public string CustomerZip { get { return _customerZip; } set { SetProperty(ref _customerZip, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerCountry, typeof(string))]
        public string CustomerCountry { get { return _customerCountry; } set { SetProperty(ref _customerCountry, value); } }

        /// <summary>
        /// SystemName maps to the CustomerSystemName id, so this value belongs to the customer
        /// group of parameters even though the property name does not say so.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerSystemName, typeof(string))]
        public string SystemName { get { return _systemName; } set { SetProperty(ref _systemName, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerMotorType0, typeof(string))]
        public string MotorType0 { get { return _motorType0; } set { SetProperty(ref _motorType0, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.CustomerMotorType1, typeof(string))]
        public string MotorType1 { get { return _motorType1; } set { SetProperty(ref _motorType1, value); } }

        /// <summary>
        /// _systemType has no initializer, so SystemType starts at the zero value of
        /// ControlUnitSystemTypeValue. That may or may not be a named member. The double-motor
        /// setting below instead starts at TwoPumps explicitly.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemType, typeof(ControlUnitSystemTypeValue))]
        public ControlUnitSystemTypeValue SystemType { get { return _systemType; } set { SetProperty(ref _systemType, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemDoubleMotor, typeof(ControlUnitSystemDoubleMotorValue))]
        public ControlUnitSystemDoubleMotorValue SystemDoubleMotor { get { return _systemDoubleMotor; } set { SetProperty(ref _systemDoubleMotor, value); } }

        /// <summary>
        /// SystemMotorMode0/1 use the same enum as MotorModeMotor0/1 further down but a different
        /// parameter id. The two pairs are stored in separate fields and nothing here keeps them in
        /// step. Both start at Auto.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemMotorMode0, typeof(ControlUnitMotorModeValue))]
        public ControlUnitMotorModeValue SystemMotorMode0 { get { return _systemMotorMode0; } set { SetProperty(ref _systemMotorMode0, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemMotorMode1, typeof(ControlUnitMotorModeValue))]
        public ControlUnitMotorModeValue SystemMotorMode1 { get { return _systemMotorMode1; } set { SetProperty(ref _systemMotorMode1, value); } }

        /// <summary>
        /// The maintenance warning starts disabled (false), with trigger 0 and interval 12. These
        /// values are stored independently, so enabling the warning does not check or change the
        /// other two.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemMaintenanceWarningEnable, typeof(bool))]
        public bool MaintenanceWarningEnable { get { return _maintenanceWarningEnable; } set { SetProperty(ref _maintenanceWarningEnable, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemMaintenanceWarningTrigger, typeof(double))]
        public double MaintenanceWarningTrigger { get { return _maintenanceWarningTrigger; } set { SetProperty(ref _maintenanceWarningTrigger, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemMaintenanceWarningInterval, typeof(double))]
        public double MaintenanceWarningInterval { get { return _maintenanceWarningInterval; } set { SetProperty(ref _maintenanceWarningInterval, value); } }

        /// <summary>
        /// This is the only long-typed parameter, and the attribute declares long to match. It
        /// starts at 0 because its field has no initializer.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemUnixTimestamp, typeof(long))]
        public long SystemUnixTimestamp { get { return _systemUnixTimestamp; } set { SetProperty(ref _systemUnixTimestamp, value); } }

        /// <summary>
        /// SystemVirginIsActive is a plain bool with no initializer, so it starts false.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemVirginIsActive, typeof(bool))]
        public bool SystemVirginIsActive { get { return _systemVirginIsActive; } set { SetProperty(ref _systemVirginIsActive, value); } }

        /// <summary>
        /// Failure, alarm, warning and status have no initializers, so each starts at the zero
        /// value of its enum. Setting one of them to that same zero value raises no notification.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemFailure, typeof(ControlUnitSystemFailureValue))]
        public ControlUnitSystemFailureValue SystemFailure { get { return _systemFailure; } set { SetProperty(ref _systemFailure, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemAlarm, typeof(ControlUnitSystemAlarmValue))]
        public ControlUnitSystemAlarmValue SystemAlarm { get { return _systemAlarm; } set { SetProperty(ref _systemAlarm, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemWarning, typeof(ControlUnitSystemWarningValue))]
        public ControlUnitSystemWarningValue SystemWarning { get { return _systemWarning; } set { SetProperty(ref _systemWarning, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.SystemStatus, typeof(ControlUnitSystemStatusValue))]
        public ControlUnitSystemStatusValue SystemStatus { get { return _systemStatus; } set { SetProperty(ref _systemStatus, value); } }

        // MOTOR 0 Section
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorModeMotor0, typeof(ControlUnitMotorModeValue))]
        public ControlUnitMotorModeValue MotorModeMotor0 { get { return _motorModeMotor0; } set { SetProperty(ref _motorModeMotor0, value); } }

        /// <summary>
        /// Motor 0's rated current starts at 50 and its phase 1 current at 122. The phase 3 field
        /// has no initializer, so MotorPhase3CurrentMotor0 starts at 0. Motor 1's counterparts, by
        /// contrast, start at 42, 650 and 500.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRatedCurrentMotor0, typeof(double))]
        public double MotorRatedCurrentMotor0 { get { return _motorRatedCurrentMotor0; } set { SetProperty(ref _motorRatedCurrentMotor0, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorPhase1CurrentMotor0, typeof(double))]
        public double MotorPhase1CurrentMotor0 { get { return _motorPhase1CurrentMotor0; } set { SetProperty(ref _motorPhase1CurrentMotor0, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorPhase3CurrentMotor0, typeof(double))]
        public double MotorPhase3CurrentMotor0 { get { return _motorPhase3CurrentMotor0; } set { SetProperty(ref _motorPhase3CurrentMotor0, value); } }

        /// <summary>
        /// The motor status starts at CMN_MOTOR_MODE_RUN for both motors. Their enable values
        /// differ: the WSK value starts Enabled, while motor protection starts at its enum's zero
        /// value.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorStatusMotor0, typeof(ControlUnitMotorStatusValue))]
        public ControlUnitMotorStatusValue MotorStatusMotor0 { get { return _motorStatusMotor0; } set { SetProperty(ref _motorStatusMotor0, value); } }

        /// <summary>
        /// The property name uses WSK, the id uses Wsk, and the value type is
        /// ControlUnitThermalProtectionStateValue. All three refer to the same setting.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorWskMotor0Enable, typeof(ControlUnitThermalProtectionStateValue))]
        public ControlUnitThermalProtectionStateValue MotorWSKMotor0Enable { get { return _motorWSKMotor0Enable; } set { SetProperty(ref _motorWSKMotor0Enable, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorMotorProtectionMotor0Enable, typeof(CockpitControlUnitMotorProtectionStateValue))]
        public CockpitControlUnitMotorProtectionStateValue MotorProtectionMotor0Enable { get { return _motorProtectionMotor0Enable; } set { SetProperty(ref _motorProtectionMotor0Enable, value); } }

        // MOTOR 1 Section
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorModeMotor1, typeof(ControlUnitMotorModeValue))]
        public ControlUnitMotorModeValue MotorModeMotor1 { get { return _motorModeMotor1; } set { SetProperty(ref _motorModeMotor1, value); } }

        /// <summary>
        /// The motor 1 section mirrors motor 0 member for member, each with its own parameter id
        /// and field. A change to one motor's group does not touch the other's.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRatedCurrentMotor1, typeof(double))]
        public double MotorRatedCurrentMotor1 { get { return _motorRatedCurrentMotor1; } set { SetProperty(ref _motorRatedCurrentMotor1, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorPhase1CurrentMotor1, typeof(double))]
        public double MotorPhase1CurrentMotor1 { get { return _motorPhase1CurrentMotor1; } set { SetProperty(ref _motorPhase1CurrentMotor1, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorPhase3CurrentMotor1, typeof(double))]
        public double MotorPhase3CurrentMotor1 { get { return _motorPhase3CurrentMotor1; } set { SetProperty(ref _motorPhase3CurrentMotor1, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorStatusMotor1, typeof(ControlUnitMotorStatusValue))]
        public ControlUnitMotorStatusValue MotorStatusMotor1 { get { return _motorStatusMotor1; } set { SetProperty(ref _motorStatusMotor1, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorWskMotor1Enable, typeof(ControlUnitThermalProtectionStateValue))]
        public ControlUnitThermalProtectionStateValue MotorWSKMotor1Enable { get { return _motorWSKMotor1Enable; } set { SetProperty(ref _motorWSKMotor1Enable, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorMotorProtectionMotor1Enable, typeof(CockpitControlUnitMotorProtectionStateValue))]
        public CockpitControlUnitMotorProtectionStateValue MotorProtectionMotor1Enable { get { return _motorProtectionMotor1Enable; } set { SetProperty(ref _motorProtectionMotor1Enable, value); } }

        /// <summary>
        /// From here to the ATEX values, each setting exists once for the unit rather than once per
        /// motor. OSK, delayed off, force running, delayed on, runtime observer and ATEX each have
        /// one field.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorOskEnable, typeof(ControlUnitOskStateValue))]
        public ControlUnitOskStateValue MotorOSKEnable { get { return _motorOSKEnable; } set { SetProperty(ref _motorOSKEnable, value); } }

        /// <summary>
        /// Each timed feature is a pair: an enable enum with no initializer, which starts at its
        /// zero value, and a double duration with an initializer. The durations start at 5 for
        /// delayed off, 30 and 5 for force retention and on time, and 5 for delayed on. No unit is
        /// attached in this class.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorDelayedOffEnable, typeof(ControlUnitDelayedOffStateValue))]
        public ControlUnitDelayedOffStateValue MotorDelayedOffEnable { get { return _motorDelayedOffEnable; } set { SetProperty(ref _motorDelayedOffEnable, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorDelayedOffTime, typeof(double))]
        public double MotorDelayedOffTime { get { return _motorDelayedOffTime; } set { SetProperty(ref _motorDelayedOffTime, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorForceRunningEnable, typeof(ControlUnitForceRunningStateValue))]
        public ControlUnitForceRunningStateValue MotorForceRunningEnable { get { return _motorForceRunningEnable; } set { SetProperty(ref _motorForceRunningEnable, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorForceRetentionTime, typeof(double))]
        public double MotorForceRetentionTime { get { return _motorForceRetentionTime; } set { SetProperty(ref _motorForceRetentionTime, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorForceRunningOnTime, typeof(double))]
        public double MotorForceRunningOnTime { get { return _motorForceRunningOnTime; } set { SetProperty(ref _motorForceRunningOnTime, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorDelayedOnEnable, typeof(ControlUnitDelayedOnStateValue))]
        public ControlUnitDelayedOnStateValue MotorDelayedOnEnable { get { return _motorDelayedOnEnable; } set { SetProperty(ref _motorDelayedOnEnable, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorDelayedOnTime, typeof(double))]
        public double MotorDelayedOnTime { get { return _motorDelayedOnTime; } set { SetProperty(ref _motorDelayedOnTime, value); } }

        /// <summary>
        /// The runtime observer starts with max cycle 3, timespan 120 and retention 15. The three
        /// are independent doubles, so a maximum cycle of 0 or a negative timespan would be
        /// accepted unchanged.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRuntimeObserverEnable, typeof(CockpitControlUnitRuntimeObserverStateValue))]
        public CockpitControlUnitRuntimeObserverStateValue MotorRuntimeObserverEnable { get { return _motorRuntimeObserverEnable; } set { SetProperty(ref _motorRuntimeObserverEnable, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRuntimeObserverMaxCycle, typeof(double))]
        public double MotorRuntimeObserverMaxCycle { get { return _motorRuntimeObserverMaxCycle; } set { SetProperty(ref _motorRuntimeObserverMaxCycle, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRuntimeObserverTimespan, typeof(double))]
        public double MotorRuntimeObserverTimespan { get { return _motorRuntimeObserverTimespan; } set { SetProperty(ref _motorRuntimeObserverTimespan, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorRuntimeObserverRetention, typeof(double))]
        public double MotorRuntimeObserverRetention { get { return _motorRuntimeObserverRetention; } set { SetProperty(ref _motorRuntimeObserverRetention, value); } }

        /// <summary>
        /// ATEX starts with timeout 60 and lock timeout 30. Its enable value starts at the zero
        /// value of ControlUnitAtexStateValue.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorAtexEnable, typeof(ControlUnitAtexStateValue))]
        public ControlUnitAtexStateValue MotorAtexEnable { get { return _motorAtexEnable; } set { SetProperty(ref _motorAtexEnable, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorAtexTimeout, typeof(double))]
        public double MotorAtexTimeout { get { return _motorAtexTimeout; } set { SetProperty(ref _motorAtexTimeout, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.MotorAtexTimeoutLock, typeof(double))]
        public double MotorAtexTimeoutLock { get { return _motorAtexTimeoutLock; } set { SetProperty(ref _motorAtexTimeoutLock, value); } }

        // LEVEL Section
        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelProbeConfiguration, typeof(LevelProbeConfigurationValue))]
        public LevelProbeConfigurationValue LevelProbeConfiguration { get { return _levelProbeConfiguration; } set { SetProperty(ref _levelProbeConfiguration, value); } }

        /// <summary>
        /// The level section starts consistent with an idle reading: active level CMN_LEVEL_0, all
        /// four thresholds NOT_ACTIVE, all four level switches OK_HANGING, analog status OK, and
        /// every analog current 40. The probe configuration starts at ThreeLevelswitches.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelActiveLevel, typeof(ControlUnitLevelActiveValue))]
        public ControlUnitLevelActiveValue LevelActiveLevel { get { return _levelActiveLevel; } set { SetProperty(ref _levelActiveLevel, value); } }

        /// <summary>
        /// The threshold statuses are indexed 0 to 3 in separate properties, with one field and one
        /// id each. A loop over them has to name all four.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelThreshold0Status, typeof(ControlUnitThresholdStatusValue))]
        public ControlUnitThresholdStatusValue LevelThreshold0Status { get { return _levelThreshold0Status; } set { SetProperty(ref _levelThreshold0Status, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelThreshold1Status, typeof(ControlUnitThresholdStatusValue))]
        public ControlUnitThresholdStatusValue LevelThreshold1Status { get { return _levelThreshold1Status; } set { SetProperty(ref _levelThreshold1Status, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelThreshold2Status, typeof(ControlUnitThresholdStatusValue))]
        public ControlUnitThresholdStatusValue LevelThreshold2Status { get { return _levelThreshold2Status; } set { SetProperty(ref _levelThreshold2Status, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelThreshold3Status, typeof(ControlUnitThresholdStatusValue))]
        public ControlUnitThresholdStatusValue LevelThreshold3Status { get { return _levelThreshold3Status; } set { SetProperty(ref _levelThreshold3Status, value); } }

        /// <summary>
        /// Level switches 0 to 3 follow the same indexed pattern as the thresholds. Their enum type
        /// is ControlUnitLevelswitchStatusValue, not the threshold enum.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelLevelswitch0Status, typeof(ControlUnitLevelswitchStatusValue))]
        public ControlUnitLevelswitchStatusValue Levelswitch0Status { get { return _levelswitch0Status; } set { SetProperty(ref _levelswitch0Status, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelLevelswitch1Status, typeof(ControlUnitLevelswitchStatusValue))]
        public ControlUnitLevelswitchStatusValue Levelswitch1Status { get { return _levelswitch1Status; } set { SetProperty(ref _levelswitch1Status, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelLevelswitch2Status, typeof(ControlUnitLevelswitchStatusValue))]
        public ControlUnitLevelswitchStatusValue Levelswitch2Status { get { return _levelswitch2Status; } set { SetProperty(ref _levelswitch2Status, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelLevelswitch3Status, typeof(ControlUnitLevelswitchStatusValue))]
        public ControlUnitLevelswitchStatusValue Levelswitch3Status { get { return _levelswitch3Status; } set { SetProperty(ref _levelswitch3Status, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelAnalogStatus, typeof(ControlUnitLevelAnalogStatusValue))]
        public ControlUnitLevelAnalogStatusValue LevelAnalogStatus { get { return _levelAnalogStatus; } set { SetProperty(ref _levelAnalogStatus, value); } }

        /// <summary>
        /// The active current and the three analog threshold currents are plain doubles, each
        /// starting at 40. No ordering among the thresholds is enforced here.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelAnalogActiveCurrent, typeof(double))]
        public double LevelAnalogActiveCurrent { get { return _levelAnalogActiveCurrent; } set { SetProperty(ref _levelAnalogActiveCurrent, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelAnalogThreshold0Current, typeof(double))]
        public double LevelAnalogThreshold0Current { get { return _levelAnalogThreshold0Current; } set { SetProperty(ref _levelAnalogThreshold0Current, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelAnalogThreshold1Current, typeof(double))]
        public double LevelAnalogThreshold1Current { get { return _levelAnalogThreshold1Current; } set { SetProperty(ref _levelAnalogThreshold1Current, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.LevelAnalogThreshold2Current, typeof(double))]
        public double LevelAnalogThreshold2Current { get { return _levelAnalogThreshold2Current; } set { SetProperty(ref _levelAnalogThreshold2Current, value); } }

        // M2M Section
        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mOperatingRelay, typeof(CockpitControlUnitRelayStateValue))]
        public CockpitControlUnitRelayStateValue M2mOperatingRelay { get { return _m2mOperatingRelay; } set { SetProperty(ref _m2mOperatingRelay, value); } }

        /// <summary>
        /// Each custom relay has two properties: its state in CockpitControlUnitRelayStateValue,
        /// which starts at that enum's zero value, and its configuration in
        /// ControlUnitCustomRelayConfigurationValue. The configurations start at CMN_M2M_WARNING,
        /// CMN_M2M_LEVEL_HIGH and CMN_M2M_ALARM_MOTOR_0 for relays 0, 1 and 2.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mCustomRelay0, typeof(CockpitControlUnitRelayStateValue))]
        public CockpitControlUnitRelayStateValue M2mCustomRelay0 { get { return _m2mCustomRelay0; } set { SetProperty(ref _m2mCustomRelay0, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mCustomRelay0Configuration, typeof(ControlUnitCustomRelayConfigurationValue))]
        public ControlUnitCustomRelayConfigurationValue M2mCustomRelay0Configuration { get { return _m2mCustomRelay0Configuration; } set { SetProperty(ref _m2mCustomRelay0Configuration, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mCustomRelay1, typeof(CockpitControlUnitRelayStateValue))]
        public CockpitControlUnitRelayStateValue M2mCustomRelay1 { get { return _m2mCustomRelay1; } set { SetProperty(ref _m2mCustomRelay1, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mCustomRelay1Configuration, typeof(ControlUnitCustomRelayConfigurationValue))]
        public ControlUnitCustomRelayConfigurationValue M2mCustomRelay1Configuration { get { return _m2mCustomRelay1Configuration; } set { SetProperty(ref _m2mCustomRelay1Configuration, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mCustomRelay2, typeof(CockpitControlUnitRelayStateValue))]
        public CockpitControlUnitRelayStateValue M2mCustomRelay2 { get { return _m2mCustomRelay2; } set { SetProperty(ref _m2mCustomRelay2, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mCustomRelay2Configuration, typeof(ControlUnitCustomRelayConfigurationValue))]
        public ControlUnitCustomRelayConfigurationValue M2mCustomRelay2Configuration { get { return _m2mCustomRelay2Configuration; } set { SetProperty(ref _m2mCustomRelay2Configuration, value); } }

        /// <summary>
        /// The external-off value has no initializer and starts at the zero value of
        /// CockpitControlUnitExternalOffStateValue.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.M2mExternalOffActive, typeof(CockpitControlUnitExternalOffStateValue))]
        public CockpitControlUnitExternalOffStateValue M2mExternalOffActive { get { return _m2mExternalOffActive; } set { SetProperty(ref _m2mExternalOffActive, value); } }

        // Datalink Section
        [ControlUnitParam(ExternalControlUnitParameterIdValue.DatalinkRemoteStatus, typeof(ControlUnitDatalinkStatusValue))]
        public ControlUnitDatalinkStatusValue DatalinkRemoteStatus { get { return _datalinkRemoteStatus; } set { SetProperty(ref _datalinkRemoteStatus, value); } }

        /// <summary>
        /// The remote and service statuses share one enum and both start at
        /// CMN_DATALINK_STATUS_OFF. They are stored separately, so changing one does not change the
        /// other.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.DatalinkServiceStatus, typeof(ControlUnitDatalinkStatusValue))]
        public ControlUnitDatalinkStatusValue DatalinkServiceStatus { get { return _datalinkServiceStatus; } set { SetProperty(ref _datalinkServiceStatus, value); } }

        /// <summary>
        /// The three datalink timeouts start at 30 for remote pending, 5 for connection and 5 for
        /// response. They are plain doubles with no bounds checked here.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.DatalinkRemotePendingTimeout, typeof(double))]
        public double DatalinkRemotePendingTimeout { get { return _datalinkRemotePendingTimeout; } set { SetProperty(ref _datalinkRemotePendingTimeout, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.DatalinkConnectionTimeout, typeof(double))]
        public double DatalinkConnectionTimeout { get { return _datalinkConnectionTimeout; } set { SetProperty(ref _datalinkConnectionTimeout, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.DatalinkResponseTimeout, typeof(double))]
        public double DatalinkResponseTimeout { get { return _datalinkResponseTimeout; } set { SetProperty(ref _datalinkResponseTimeout, value); } }

        // HMI Section
        [ControlUnitParam(ExternalControlUnitParameterIdValue.HmiBtnMotor0ManualIn, typeof(CockpitControlUnitButtonPressedStateValue))]
        public CockpitControlUnitButtonPressedStateValue HmiBtnMotor0ManualIn { get { return _hmiBtnMotor0ManualIn; } set { SetProperty(ref _hmiBtnMotor0ManualIn, value); } }

        /// <summary>
        /// Every HMI button property uses CockpitControlUnitButtonPressedStateValue and starts at
        /// that enum's zero value. Because SetProperty stays silent on equal values, repeated
        /// reports of the same button state produce only one notification.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.HmiBtnMotor0AutoOffIn, typeof(CockpitControlUnitButtonPressedStateValue))]
        public CockpitControlUnitButtonPressedStateValue HmiBtnMotor0AutoOffIn { get { return _hmiBtnMotor0AutoOffIn; } set { SetProperty(ref _hmiBtnMotor0AutoOffIn, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.HmiBtnMotor1ManualIn, typeof(CockpitControlUnitButtonPressedStateValue))]
        public CockpitControlUnitButtonPressedStateValue HmiBtnMotor1ManualIn { get { return _hmiBtnMotor1ManualIn; } set { SetProperty(ref _hmiBtnMotor1ManualIn, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.HmiBtnMotor1AutoOffIn, typeof(CockpitControlUnitButtonPressedStateValue))]
        public CockpitControlUnitButtonPressedStateValue HmiBtnMotor1AutoOffIn { get { return _hmiBtnMotor1AutoOffIn; } set { SetProperty(ref _hmiBtnMotor1AutoOffIn, value); } }

        /// <summary>
        /// Mute has two separate properties, short and long, each with its own id. A press can
        /// change either one without affecting the other.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.HmiBtnMuteShortIn, typeof(CockpitControlUnitButtonPressedStateValue))]
        public CockpitControlUnitButtonPressedStateValue HmiBtnMuteShortIn { get { return _hmiBtnMuteShortIn; } set { SetProperty(ref _hmiBtnMuteShortIn, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.HmiBtnMuteLongIn, typeof(CockpitControlUnitButtonPressedStateValue))]
        public CockpitControlUnitButtonPressedStateValue HmiBtnMuteLongIn { get { return _hmiBtnMuteLongIn; } set { SetProperty(ref _hmiBtnMuteLongIn, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.HmiBtnConnectionIn, typeof(CockpitControlUnitButtonPressedStateValue))]
        public CockpitControlUnitButtonPressedStateValue HmiBtnConnectionIn { get { return _hmiBtnConnectionIn; } set { SetProperty(ref _hmiBtnConnectionIn, value); } }

        /// <summary>
        /// The property is HmiBtnKeylockStatus, while the id is HmiKeylockStatus and the type is a
        /// keylock state enum rather than a button-pressed enum.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.HmiKeylockStatus, typeof(CockpitControlUnitKeylockStateValue))]
        public CockpitControlUnitKeylockStateValue HmiBtnKeylockStatus { get { return _hmiBtnKeylockStatus; } set { SetProperty(ref _hmiBtnKeylockStatus, value); } }

        /// <summary>
        /// Button feedback is typed as an audio feedback state and starts at that enum's zero
        /// value.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.HmiButtonFeedback, typeof(CockpitControlUnitAudioFeedbackStateValue))]
        public CockpitControlUnitAudioFeedbackStateValue HmiButtonFeedback { get { return _hmiButtonFeedback; } set { SetProperty(ref _hmiButtonFeedback, value); } }

        // Statistics Section
        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticSystemOperatingTotal, typeof(double))]
        public double StatisticSystemOperatingTotal { get { return _statisticSystemOperatingTotal; } set { SetProperty(ref _statisticSystemOperatingTotal, value); } }

        /// <summary>
        /// All statistics are doubles starting at 0. The three totals come first, followed by one
        /// block per motor. Each block has operating and switch counts for Total, 24h, 7d and 1m,
        /// giving eight values per motor.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorOperatingTotal, typeof(double))]
        public double StatisticMotorOperatingTotal { get { return _statisticMotorOperatingTotal; } set { SetProperty(ref _statisticMotorOperatingTotal, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorSwitchesTotal, typeof(double))]
        public double StatisticMotorSwitchesTotal { get { return _statisticMotorSwitchesTotal; } set { SetProperty(ref _statisticMotorSwitchesTotal, value); } }

        /// <summary>
        /// The per-motor statistics are independent fields. Nothing here sums Motor0Total and
        /// Motor1Total into StatisticMotorOperatingTotal or checks that a 24h value stays below its
        /// Total.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorOperatingMotor0Total, typeof(double))]
        public double StatisticMotorOperatingMotor0Total { get { return _statisticMotorOperatingMotor0Total; } set { SetProperty(ref _statisticMotorOperatingMotor0Total, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorOperatingMotor024h, typeof(double))]
        public double StatisticMotorOperatingMotor024h { get { return _statisticMotorOperatingMotor024h; } set { SetProperty(ref _statisticMotorOperatingMotor024h, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorOperatingMotor07d, typeof(double))]
        public double StatisticMotorOperatingMotor07d { get { return _statisticMotorOperatingMotor07d; } set { SetProperty(ref _statisticMotorOperatingMotor07d, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorOperatingMotor01m, typeof(double))]
        public double StatisticMotorOperatingMotor01m { get { return _statisticMotorOperatingMotor01m; } set { SetProperty(ref _statisticMotorOperatingMotor01m, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorSwitchesMotor0Total, typeof(double))]
        public double StatisticMotorSwitchesMotor0Total { get { return _statisticMotorSwitchesMotor0Total; } set { SetProperty(ref _statisticMotorSwitchesMotor0Total, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorSwitchesMotor024h, typeof(double))]
        public double StatisticMotorSwitchesMotor024h { get { return _statisticMotorSwitchesMotor024h; } set { SetProperty(ref _statisticMotorSwitchesMotor024h, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorSwitchesMotor07d, typeof(double))]
        public double StatisticMotorSwitchesMotor07d { get { return _statisticMotorSwitchesMotor07d; } set { SetProperty(ref _statisticMotorSwitchesMotor07d, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorSwitchesMotor01m, typeof(double))]
        public double StatisticMotorSwitchesMotor01m { get { return _statisticMotorSwitchesMotor01m; } set { SetProperty(ref _statisticMotorSwitchesMotor01m, value); } }

        /// <summary>
        /// Motor 1's statistics repeat motor 0's eight-value pattern. Its names replace the motor
        /// index 0 with 1 ahead of the Total, 24h, 7d and 1m suffixes.
        /// </summary>
        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorOperatingMotor1Total, typeof(double))]
        public double StatisticMotorOperatingMotor1Total { get { return _statisticMotorOperatingMotor1Total; } set { SetProperty(ref _statisticMotorOperatingMotor1Total, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorOperatingMotor124h, typeof(double))]
        public double StatisticMotorOperatingMotor124h { get { return _statisticMotorOperatingMotor124h; } set { SetProperty(ref _statisticMotorOperatingMotor124h, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorOperatingMotor17d, typeof(double))]
        public double StatisticMotorOperatingMotor17d { get { return _statisticMotorOperatingMotor17d; } set { SetProperty(ref _statisticMotorOperatingMotor17d, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorOperatingMotor11m, typeof(double))]
        public double StatisticMotorOperatingMotor11m { get { return _statisticMotorOperatingMotor11m; } set { SetProperty(ref _statisticMotorOperatingMotor11m, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorSwitchesMotor1Total, typeof(double))]
        public double StatisticMotorSwitchesMotor1Total { get { return _statisticMotorSwitchesMotor1Total; } set { SetProperty(ref _statisticMotorSwitchesMotor1Total, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorSwitchesMotor124h, typeof(double))]
        public double StatisticMotorSwitchesMotor124h { get { return _statisticMotorSwitchesMotor124h; } set { SetProperty(ref _statisticMotorSwitchesMotor124h, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorSwitchesMotor17d, typeof(double))]
        public double StatisticMotorSwitchesMotor17d { get { return _statisticMotorSwitchesMotor17d; } set { SetProperty(ref _statisticMotorSwitchesMotor17d, value); } }

        [ControlUnitParam(ExternalControlUnitParameterIdValue.StatisticMotorSwitchesMotor11m, typeof(double))]
        public double StatisticMotorSwitchesMotor11m { get { return _statisticMotorSwitchesMotor11m; } set { SetProperty(ref _statisticMotorSwitchesMotor11m, value); } }

        // CMD SECTION
        public bool CmdSystemConfirmAlarm { get { return _cmdSystemConfirmAlarm; } set { SetProperty(ref _cmdSystemConfirmAlarm, value); } }

        /// <summary>
        /// The property and its field use different names: ConfirmAlarmMaintenance versus
        /// ConfirmMaintenanceWarning. PropertyChanged reports the property name, so bindings follow
        /// the property, and renaming the field alone changes nothing visible.
        /// </summary>
        public bool CmdSystemConfirmAlarmMaintenance { get { return _cmdSystemConfirmMaintenanceWarning; } set { SetProperty(ref _cmdSystemConfirmMaintenanceWarning, value); } }

        /// <summary>
        /// The command flags carry no ControlUnitParam attribute, so they are not tied to parameter
        /// ids the way the values above are. They start false. Writing true while a flag is already
        /// true raises nothing, so a listener only sees another true after the flag has gone back
        /// to false.
        /// </summary>
        public bool CmdM2MTestAlarmRelay { get { return _cmdM2MTestAlarmRelay; } set { SetProperty(ref _cmdM2MTestAlarmRelay, value); } }

        public bool CmdM2MTestCustomRelay0 { get { return _cmdM2MTestCustomRelay0; } set { SetProperty(ref _cmdM2MTestCustomRelay0, value); } }

        public bool CmdM2MTestCustomRelay1 { get { return _cmdM2MTestCustomRelay1; } set { SetProperty(ref _cmdM2MTestCustomRelay1, value); } }

        public bool CmdM2MTestCustomRelay2 { get { return _cmdM2MTestCustomRelay2; } set { SetProperty(ref _cmdM2MTestCustomRelay2, value); } }

        public bool CmdHmiTestAlarmHorn { get { return _cmdHmiTestAlarmHorn; } set { SetProperty(ref _cmdHmiTestAlarmHorn, value); } }

        public bool CmdHmiTestAlarmBuzzer { get { return _cmdHmiTestAlarmBuzzer; } set { SetProperty(ref _cmdHmiTestAlarmBuzzer, value); } }

        /// <summary>
        /// CmdStatisticReset is a flag like the others. Setting it does not clear any statistics
        /// value in this model.
        /// </summary>
        public bool CmdStatisticReset { get { return _cmdStatisticReset; } set { SetProperty(ref _cmdStatisticReset, value); } }


        // Backing fields
        private double _logCount;
        /// <summary>
        /// Fields without an initializer take default(T): 0 for numbers, false for bools, null for
        /// strings, and the zero value for enums. The initialized fields follow from _cmnProductID
        /// onward. Initializers assign fields directly, so they never raise PropertyChanged.
        /// </summary>
        private double _logIndex;
        private double _factoryOrderNumber;
        private ControlUnitSystemTypeValue _systemType;
        private bool _maintenanceWarningEnable;
        private double _maintenanceWarningTrigger;
        private long _systemUnixTimestamp;
        private bool _systemVirginIsActive;
        private ControlUnitSystemFailureValue _systemFailure;
        private ControlUnitSystemAlarmValue _systemAlarm;
        private ControlUnitSystemWarningValue _systemWarning;
        private ControlUnitSystemStatusValue _systemStatus;
        private double _motorPhase3CurrentMotor0;
        private CockpitControlUnitMotorProtectionStateValue _motorProtectionMotor0Enable;
        private CockpitControlUnitMotorProtectionStateValue _motorProtectionMotor1Enable;
        private ControlUnitOskStateValue _motorOSKEnable;
        private ControlUnitDelayedOffStateValue _motorDelayedOffEnable;
        private ControlUnitForceRunningStateValue _motorForceRunningEnable;
        private ControlUnitDelayedOnStateValue _motorDelayedOnEnable;
        private CockpitControlUnitRuntimeObserverStateValue _motorRuntimeObserverEnable;
        private ControlUnitAtexStateValue _motorAtexEnable;
        private CockpitControlUnitRelayStateValue _m2mOperatingRelay;
        private CockpitControlUnitRelayStateValue _m2mCustomRelay0;
        private CockpitControlUnitRelayStateValue _m2mCustomRelay1;
        private CockpitControlUnitRelayStateValue _m2mCustomRelay2;
        private CockpitControlUnitExternalOffStateValue _m2mExternalOffActive;
        private CockpitControlUnitButtonPressedStateValue _hmiBtnMotor0ManualIn;
        private CockpitControlUnitButtonPressedStateValue _hmiBtnMotor0AutoOffIn;
        private CockpitControlUnitButtonPressedStateValue _hmiBtnMotor1ManualIn;
        private CockpitControlUnitButtonPressedStateValue _hmiBtnMotor1AutoOffIn;
        private CockpitControlUnitButtonPressedStateValue _hmiBtnMuteShortIn;
        private CockpitControlUnitButtonPressedStateValue _hmiBtnMuteLongIn;
        private CockpitControlUnitButtonPressedStateValue _hmiBtnConnectionIn;
        private CockpitControlUnitKeylockStateValue _hmiBtnKeylockStatus;
        private CockpitControlUnitAudioFeedbackStateValue _hmiButtonFeedback;
        private double _statisticSystemOperatingTotal;
        private double _statisticMotorOperatingTotal;
        private double _statisticMotorSwitchesTotal;
        private double _statisticMotorOperatingMotor0Total;
        private double _statisticMotorOperatingMotor024h;
        private double _statisticMotorOperatingMotor07d;
        private double _statisticMotorOperatingMotor01m;
        private double _statisticMotorSwitchesMotor0Total;
        private double _statisticMotorSwitchesMotor024h;
        private double _statisticMotorSwitchesMotor07d;
        private double _statisticMotorSwitchesMotor01m;
        private double _statisticMotorOperatingMotor1Total;
        private double _statisticMotorOperatingMotor124h;
        private double _statisticMotorOperatingMotor17d;
        private double _statisticMotorOperatingMotor11m;
        private double _statisticMotorSwitchesMotor1Total;
        private double _statisticMotorSwitchesMotor124h;
        private double _statisticMotorSwitchesMotor17d;
        private double _statisticMotorSwitchesMotor11m;
        private bool _cmdSystemConfirmAlarm;
        private bool _cmdSystemConfirmMaintenanceWarning;
        private bool _cmdM2MTestAlarmRelay;
        private bool _cmdM2MTestCustomRelay0;
        private bool _cmdM2MTestCustomRelay1;
        private bool _cmdM2MTestCustomRelay2;
        private bool _cmdHmiTestAlarmHorn;
        private bool _cmdHmiTestAlarmBuzzer;
        private bool _cmdStatisticReset;
        /// <summary>
        /// The three profile and product ids start at 1 instead of the default 0. This is why a
        /// first write of 0 from a device is reported as a change.
        /// </summary>
        private double _cmnProductID = 1;
        private double _cmnSystemParameterProfileID = 1;
        private double _cmnSystemEventProfileID = 1;
        /// <summary>
        /// The firmware version and signature start as fixed strings. They are compared only as
        /// text when later values are set.
        /// </summary>
        private string _cmnSystemFirmwareVersion = "00.00.01";
        private string _cmnSystemFirmwareSignature = "0xAAAA5555";
        /// <summary>
        /// LogSize is the only log value with an initializer. LogCount and LogIndex, declared
        /// earlier in this block, stay at 0.
        /// </summary>
        private double _logSize = 1500;
        private string _rtosVersion = "V10.0.0";
        private string _halVersion = "V1.7.2";
        private string _cmsisVersion = "V4.30";
        private string _bdlcVersion = "V00.00.01";
        /// <summary>
        /// The factory strings start with fixed text. The assembly time is a digit string and is
        /// not converted to a number or a time anywhere in this class.
        /// </summary>
        private string _factoryProductName = "NomBox-42";
        private string _factoryItemNumber = "123456789";
        private string _factorySerialNumber = "123456789";
        private string _factoryAssemblyTime = "1549271462";
        /// <summary>
        /// Every customer string, along with the system name and the two motor type labels, has an
        /// initial value. As a result, none of these properties returns null until something sets
        /// it to null.
        /// </summary>
        private string _customerName = "Max Mustermann";
        private string _customerPhoneNumber = "+41 00 555 01 23";
        private string _customerStreet = "Beispielweg 1";
        private string _customerCity = "Beispielstadt";
        private string _customerZip = "1234";
        private string _customerCountry = "Switzerland";
        private string _systemName = "Demo Testsystem";
        private string _motorType0 = "Motor 0";
        private string _motorType1 = "Motor 1";
        /// <summary>
        /// The initialized enum fields pick explicit members, such as TwoPumps and Auto. That keeps
        /// these properties off the enum zero value that the uninitialized enum fields above start
        /// with.
        /// </summary>
        private ControlUnitSystemDoubleMotorValue _systemDoubleMotor = ControlUnitSystemDoubleMotorValue.TwoPumps;
        private ControlUnitMotorModeValue _systemMotorMode0 = ControlUnitMotorModeValue.Auto;
        private ControlUnitMotorModeValue _systemMotorMode1 = ControlUnitMotorModeValue.Auto;
        private double _maintenanceWarningInterval = 12;
        private ControlUnitMotorModeValue _motorModeMotor0 = ControlUnitMotorModeValue.Auto;
        /// <summary>
        /// Motor 0 has initial rated and phase 1 currents but no phase 3 initializer. Motor 1,
        /// below, initializes all three.
        /// </summary>
        private double _motorRatedCurrentMotor0 = 50;
        private double _motorPhase1CurrentMotor0 = 122;
        private ControlUnitMotorStatusValue _motorStatusMotor0 = ControlUnitMotorStatusValue.CMN_MOTOR_MODE_RUN;
        private ControlUnitThermalProtectionStateValue _motorWSKMotor0Enable = ControlUnitThermalProtectionStateValue.Enabled;
        private ControlUnitMotorModeValue _motorModeMotor1 = ControlUnitMotorModeValue.Auto;
        private double _motorRatedCurrentMotor1 = 42;
        private double _motorPhase1CurrentMotor1 = 650;
        private double _motorPhase3CurrentMotor1 = 500;
        private ControlUnitMotorStatusValue _motorStatusMotor1 = ControlUnitMotorStatusValue.CMN_MOTOR_MODE_RUN;
        private ControlUnitThermalProtectionStateValue _motorWSKMotor1Enable = ControlUnitThermalProtectionStateValue.Enabled;
        /// <summary>
        /// The timing values initialized here match the feature enables declared earlier without
        /// initializers. The durations start non-zero while their enables start at enum zero.
        /// </summary>
        private double _motorDelayedOffTime = 5;
        private double _motorForceRetentionTime = 30;
        private double _motorForceRunningOnTime = 5;
        private double _motorDelayedOnTime = 5;
        private double _motorRuntimeObserverMaxCycle = 3;
        private double _motorRuntimeObserverTimespan = 120;
        private double _motorRuntimeObserverRetention = 15;
        private double _motorAtexTimeout = 60;
        private double _motorAtexTimeoutLock = 30;
        /// <summary>
        /// The level fields start in a consistent idle state. The configuration is
        /// ThreeLevelswitches, level 0 is active, no threshold is active, every switch is
        /// OK_HANGING, and the analog status is OK with 40 for each current.
        /// </summary>
        private LevelProbeConfigurationValue _levelProbeConfiguration = LevelProbeConfigurationValue.ThreeLevelswitches;
        private ControlUnitLevelActiveValue _levelActiveLevel = ControlUnitLevelActiveValue.CMN_LEVEL_0;
        private ControlUnitThresholdStatusValue _levelThreshold0Status = ControlUnitThresholdStatusValue.CMN_THRESHOLD_STATUS_NOT_ACTIVE;
        private ControlUnitThresholdStatusValue _levelThreshold1Status = ControlUnitThresholdStatusValue.CMN_THRESHOLD_STATUS_NOT_ACTIVE;
        private ControlUnitThresholdStatusValue _levelThreshold2Status = ControlUnitThresholdStatusValue.CMN_THRESHOLD_STATUS_NOT_ACTIVE;
        private ControlUnitThresholdStatusValue _levelThreshold3Status = ControlUnitThresholdStatusValue.CMN_THRESHOLD_STATUS_NOT_ACTIVE;
        private ControlUnitLevelswitchStatusValue _levelswitch0Status = ControlUnitLevelswitchStatusValue.CMN_LEVEL_LEVELSWITCH_STATE_OK_HANGING;
        private ControlUnitLevelswitchStatusValue _levelswitch1Status = ControlUnitLevelswitchStatusValue.CMN_LEVEL_LEVELSWITCH_STATE_OK_HANGING;
        private ControlUnitLevelswitchStatusValue _levelswitch2Status = ControlUnitLevelswitchStatusValue.CMN_LEVEL_LEVELSWITCH_STATE_OK_HANGING;
        private ControlUnitLevelswitchStatusValue _levelswitch3Status = ControlUnitLevelswitchStatusValue.CMN_LEVEL_LEVELSWITCH_STATE_OK_HANGING;
        private ControlUnitLevelAnalogStatusValue _levelAnalogStatus = ControlUnitLevelAnalogStatusValue.CMN_LEVEL_ANALOG_STATE_OK;
        private double _levelAnalogActiveCurrent = 40;
        private double _levelAnalogThreshold0Current = 40;
        private double _levelAnalogThreshold1Current = 40;
        private double _levelAnalogThreshold2Current = 40;
        /// <summary>
        /// The three relay configurations start at different members. Their relay state fields,
        /// declared earlier, have no initializer.
        /// </summary>
        private ControlUnitCustomRelayConfigurationValue _m2mCustomRelay0Configuration = ControlUnitCustomRelayConfigurationValue.CMN_M2M_WARNING;
        private ControlUnitCustomRelayConfigurationValue _m2mCustomRelay1Configuration = ControlUnitCustomRelayConfigurationValue.CMN_M2M_LEVEL_HIGH;
        private ControlUnitCustomRelayConfigurationValue _m2mCustomRelay2Configuration = ControlUnitCustomRelayConfigurationValue.CMN_M2M_ALARM_MOTOR_0;
        /// <summary>
        /// Both datalink statuses start OFF. Among the three timeouts, the remote pending one
        /// starts at 30 and the other two at 5.
        /// </summary>
        private ControlUnitDatalinkStatusValue _datalinkRemoteStatus = ControlUnitDatalinkStatusValue.CMN_DATALINK_STATUS_OFF;
        private ControlUnitDatalinkStatusValue _datalinkServiceStatus = ControlUnitDatalinkStatusValue.CMN_DATALINK_STATUS_OFF;
        private double _datalinkRemotePendingTimeout = 30;
        private double _datalinkConnectionTimeout = 5;
        /// <summary>
        /// This is the last initialized field. No constructor is declared, so the compiler-provided
        /// one runs these initializers in the order they are declared.
        /// </summary>
        private double _datalinkResponseTimeout = 5;
    }
}
