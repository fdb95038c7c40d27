/*
 * Holds one flat snapshot of every control unit value, property by property, with no logic of its
 * own. The mapper fills it from the root model by matching names, so each property here must keep
 * its source's name and a type it can take. The overview model reuses several of the same names
 * and types for the overview tab. Properties the mapper does not fill keep the C# defaults: null
 * for strings, 0 for numbers, false for bools and the zero member for enums.
 */
using AlvaNex.Common.Enum;
using AlvaNex.Common.Enum.ControlUnit;

namespace AlvaNex.Common.PageModels.Cockpit.ControlUnit
{
    /// <summary>
    /// Every parameter of the control unit as listed on the cockpit status tab (and in the
    /// report); filled from a CockpitControlUnitRootModel by the mapper (same property names).
    /// </summary>
    public class CockpitControlUnitStatusModel
    {
        /// <summary>
        /// Product and profile ids are held as double, like the other numeric device values here,
        /// not as integers.
        /// </summary>
        public double CmnProductID { get; set; }
        public double CmnSystemParameterProfileID { get; set; }
        public double CmnSystemEventProfileID { get; set; }
        /// <summary>
        /// Version and signature are text; left unfilled they are null, so anything that shows or
        /// joins them must allow for that.
        /// </summary>
        public string CmnSystemFirmwareVersion { get; set; }
        public string CmnSystemFirmwareSignature { get; set; }
        public double LogSize { get; set; }
        public double LogCount { get; set; }
        public double LogIndex { get; set; }
        public string RTOSVersion { get; set; }
        public string HALVersion { get; set; }
        public string CMSISVersion { get; set; }
        public string BDLCVersion { get; set; }
        public string FactoryProductName { get; set; }
        public string FactoryItemNumber { get; set; }
        public string FactorySerialNumber { get; set; }
        public string FactoryAssemblyTime { get; set; }
        public double FactoryOrderNumber { get; set; }
        /// <summary>
        /// Customer contact fields are plain text with no structure or validation here, so blank
        /// and null values both pass through as they are.
        /// </summary>
        public string CustomerName { get; set; }
        public string CustomerPhoneNumber { get; set; }
        public string CustomerStreet { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerZip { get; set; }
        public string CustomerCountry { get; set; }
        public string SystemName { get; set; }
        /// <summary>
        /// Motor types come as two separate strings, index 0 for the first motor and 1 for the
        /// second, the numbering every Motor0/Motor1 pair below follows.
        /// </summary>
        public string MotorType0 { get; set; }
        public string MotorType1 { get; set; }
        public ControlUnitSystemTypeValue SystemType { get; set; }
        public ControlUnitSystemDoubleMotorValue SystemDoubleMotor { get; set; }
        /// <summary>
        /// SystemMotorMode0/1 and MotorModeMotor0/1 further down are distinct properties of the
        /// same enum type, each filled from its own source name, so they can hold different values.
        /// </summary>
        public ControlUnitMotorModeValue SystemMotorMode0 { get; set; }
        public ControlUnitMotorModeValue SystemMotorMode1 { get; set; }
        /// <summary>
        /// The maintenance warning is an on/off bool with trigger and interval as doubles; false is
        /// also what an unmapped model shows.
        /// </summary>
        public bool MaintenanceWarningEnable { get; set; }
        public double MaintenanceWarningTrigger { get; set; }
        public double MaintenanceWarningInterval { get; set; }
        /// <summary>
        /// The timestamp is the only long on this model; every other number is a double.
        /// </summary>
        public long SystemUnixTimestamp { get; set; }
        public bool SystemVirginIsActive { get; set; }
        /// <summary>
        /// Failure, alarm, warning and status are four separate enums; each falls back to its zero
        /// member when unmapped.
        /// </summary>
        public ControlUnitSystemFailureValue SystemFailure { get; set; }
        public ControlUnitSystemAlarmValue SystemAlarm { get; set; }
        public ControlUnitSystemWarningValue SystemWarning { get; set; }
        public ControlUnitSystemStatusValue SystemStatus { get; set; }
        public ControlUnitMotorModeValue MotorModeMotor0 { get; set; }
        public double MotorRatedCurrentMotor0 { get; set; }
        public double MotorPhase1CurrentMotor0 { get; set; }
        public double MotorPhase3CurrentMotor0 { get; set; }
        public ControlUnitMotorStatusValue MotorStatusMotor0 { get; set; }
        /// <summary>
        /// The two protection states per motor use different enum families, a ControlUnit enum for
        /// the WSK value and a CockpitControlUnit enum for motor protection, and the Motor1 block
        /// repeats that split.
        /// </summary>
        public ControlUnitThermalProtectionStateValue MotorWSKMotor0Enable { get; set; }
        public CockpitControlUnitMotorProtectionStateValue MotorProtectionMotor0Enable { get; set; }
        public ControlUnitMotorModeValue MotorModeMotor1 { get; set; }
        public double MotorRatedCurrentMotor1 { get; set; }
        public double MotorPhase1CurrentMotor1 { get; set; }
        public double MotorPhase3CurrentMotor1 { get; set; }
        public ControlUnitMotorStatusValue MotorStatusMotor1 { get; set; }
        public ControlUnitThermalProtectionStateValue MotorWSKMotor1Enable { get; set; }
        public CockpitControlUnitMotorProtectionStateValue MotorProtectionMotor1Enable { get; set; }
        /// <summary>
        /// OSK, delayed off, force running, delayed on, runtime observer and ATEX each pair an
        /// enable-state enum with their times as doubles; these settings are not split per motor.
        /// </summary>
        public ControlUnitOskStateValue MotorOSKEnable { get; set; }
        public ControlUnitDelayedOffStateValue MotorDelayedOffEnable { get; set; }
        public double MotorDelayedOffTime { get; set; }
        public ControlUnitForceRunningStateValue MotorForceRunningEnable { get; set; }
        public double MotorForceRetentionTime { get; set; }
        public double MotorForceRunningOnTime { get; set; }
        public ControlUnitDelayedOnStateValue MotorDelayedOnEnable { get; set; }
        public double MotorDelayedOnTime { get; set; }
        public CockpitControlUnitRuntimeObserverStateValue MotorRuntimeObserverEnable { get; set; }
        public double MotorRuntimeObserverMaxCycle { get; set; }
        public double MotorRuntimeObserverTimespan { get; set; }
        public double MotorRuntimeObserverRetention { get; set; }
        public ControlUnitAtexStateValue MotorAtexEnable { get; set; }
        public double MotorAtexTimeout { get; set; }
        public double MotorAtexTimeoutLock { get; set; }
        /// <summary>
        /// LevelProbeConfiguration defaults to NoSelection, its zero member, so an unmapped model
        /// reads as no configuration chosen.
        /// </summary>
        public LevelProbeConfigurationValue LevelProbeConfiguration { get; set; }
        public ControlUnitLevelActiveValue LevelActiveLevel { get; set; }
        /// <summary>
        /// Four threshold statuses and four levelswitch statuses are indexed 0 to 3, while only
        /// three analogue threshold currents, 0 to 2, follow below.
        /// </summary>
        public ControlUnitThresholdStatusValue LevelThreshold0Status { get; set; }
        public ControlUnitThresholdStatusValue LevelThreshold1Status { get; set; }
        public ControlUnitThresholdStatusValue LevelThreshold2Status { get; set; }
        public ControlUnitThresholdStatusValue LevelThreshold3Status { get; set; }
        public ControlUnitLevelswitchStatusValue Levelswitch0Status { get; set; }
        public ControlUnitLevelswitchStatusValue Levelswitch1Status { get; set; }
        public ControlUnitLevelswitchStatusValue Levelswitch2Status { get; set; }
        public ControlUnitLevelswitchStatusValue Levelswitch3Status { get; set; }
        /// <summary>
        /// Analogue and levelswitch values sit side by side whatever LevelProbeConfiguration holds;
        /// this model does not tie either set to it.
        /// </summary>
        public ControlUnitLevelAnalogStatusValue LevelAnalogStatus { get; set; }
        public double LevelAnalogActiveCurrent { get; set; }
        public double LevelAnalogThreshold0Current { get; set; }
        public double LevelAnalogThreshold1Current { get; set; }
        public double LevelAnalogThreshold2Current { get; set; }
        /// <summary>
        /// The operating relay has only a state; each of the three custom relays pairs a state with
        /// its configuration enum.
        /// </summary>
        public CockpitControlUnitRelayStateValue M2mOperatingRelay { get; set; }
        public CockpitControlUnitRelayStateValue M2mCustomRelay0 { get; set; }
        public ControlUnitCustomRelayConfigurationValue M2mCustomRelay0Configuration { get; set; }
        public CockpitControlUnitRelayStateValue M2mCustomRelay1 { get; set; }
        public ControlUnitCustomRelayConfigurationValue M2mCustomRelay1Configuration { get; set; }
        public CockpitControlUnitRelayStateValue M2mCustomRelay2 { get; set; }
        public ControlUnitCustomRelayConfigurationValue M2mCustomRelay2Configuration { get; set; }
        public CockpitControlUnitExternalOffStateValue M2mExternalOffActive { get; set; }
        /// <summary>
        /// Remote and service datalink share one status enum; the three timeouts are doubles.
        /// </summary>
        public ControlUnitDatalinkStatusValue DatalinkRemoteStatus { get; set; }
        public ControlUnitDatalinkStatusValue DatalinkServiceStatus { get; set; }
        public double DatalinkRemotePendingTimeout { get; set; }
        public double DatalinkConnectionTimeout { get; set; }
        public double DatalinkResponseTimeout { get; set; }
        /// <summary>
        /// Each HMI button input is its own pressed-state property; the keylock and audio feedback
        /// states use separate enums.
        /// </summary>
        public CockpitControlUnitButtonPressedStateValue HmiBtnMotor0ManualIn { get; set; }
        public CockpitControlUnitButtonPressedStateValue HmiBtnMotor0AutoOffIn { get; set; }
        public CockpitControlUnitButtonPressedStateValue HmiBtnMotor1ManualIn { get; set; }
        public CockpitControlUnitButtonPressedStateValue HmiBtnMotor1AutoOffIn { get; set; }
        public CockpitControlUnitButtonPressedStateValue HmiBtnMuteShortIn { get; set; }
        public CockpitControlUnitButtonPressedStateValue HmiBtnMuteLongIn { get; set; }
        public CockpitControlUnitButtonPressedStateValue HmiBtnConnectionIn { get; set; }
        public CockpitControlUnitKeylockStateValue HmiBtnKeylockStatus { get; set; }
        public CockpitControlUnitAudioFeedbackStateValue HmiButtonFeedback { get; set; }
        /// <summary>
        /// Statistics start with system and motor totals, then per motor a total plus 24h, 7d and
        /// 1m values for operating time and for switch counts, all as doubles.
        /// </summary>
        public double StatisticSystemOperatingTotal { get; set; }
        public double StatisticMotorOperatingTotal { get; set; }
        public double StatisticMotorSwitchesTotal { get; set; }
        public double StatisticMotorOperatingMotor0Total { get; set; }
        public double StatisticMotorOperatingMotor024h { get; set; }
        public double StatisticMotorOperatingMotor07d { get; set; }
        public double StatisticMotorOperatingMotor01m { get; set; }
        public double StatisticMotorSwitchesMotor0Total { get; set; }
        public double StatisticMotorSwitchesMotor024h { get; set; }
        public double StatisticMotorSwitchesMotor07d { get; set; }
        public double StatisticMotorSwitchesMotor01m { get; set; }
        /// <summary>
        /// The Motor1 statistics mirror the Motor0 block name for name with 1 in place of 0, so a
        /// new window has to be added to both blocks.
        /// </summary>
        public double StatisticMotorOperatingMotor1Total { get; set; }
        public double StatisticMotorOperatingMotor124h { get; set; }
        public double StatisticMotorOperatingMotor17d { get; set; }
        public double StatisticMotorOperatingMotor11m { get; set; }
        public double StatisticMotorSwitchesMotor1Total { get; set; }
        public double StatisticMotorSwitchesMotor124h { get; set; }
        public double StatisticMotorSwitchesMotor17d { get; set; }
        public double StatisticMotorSwitchesMotor11m { get; set; }
    }
}
