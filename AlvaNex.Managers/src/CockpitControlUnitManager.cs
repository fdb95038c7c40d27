/*
 * Turns a control unit's parameter list into a filled-in CockpitControlUnitRootModel and renders
 * that model as a labelled plain-text report. MapParametersToModel walks the parameters and passes
 * each control-unit parameter that has a value to the injected IControlUnitManager, which builds
 * the characteristics. It then uses reflection to find the model property tagged with a matching
 * ControlUnitParamAttribute and writes the attribute-converted value into it. GenerateEmailContent
 * only reads the model it is given, so it shows whatever values have been set on it by then.
 * GetUnit resolves a localized unit label for one parameter id, and MapToConfigurationModel
 * projects the model onto the startup wizard model through the inherited mapper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.PageModels.External;
using AlvaNex.Common.PageModels.InitialStartup;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.Managers
{
    /// <summary>
    /// Manager for the cockpit view of a control unit. The mapper passed to the constructor goes to
    /// ManagerBase and is reached here through Mapper, which converts external parameter values,
    /// scalings and the configuration model.
    /// </summary>
    public class CockpitControlUnitManager : ManagerBase, ICockpitControlUnitManager
    {
        #region Constructors

        /// <summary>
        /// Used only by GenerateEmailContent, to turn SystemUnixTimestamp into a local time before
        /// it is formatted.
        /// </summary>
        private readonly IUnixTimestampService _unixTimestampService;
        /// <summary>
        /// Used only by MapParametersToModel, to build a characteristic entry for each control-unit
        /// parameter.
        /// </summary>
        private readonly IControlUnitManager _controlUnitManager;

        /// <summary>
        /// Stores both services as given and hands the mapper to the base class; no other setup
        /// happens here.
        /// </summary>
        public CockpitControlUnitManager(IServiceEntityMapper mapper, IUnixTimestampService unixTimestampService, IControlUnitManager controlUnitManager) : base(mapper)
        {
            _unixTimestampService = unixTimestampService;
            _controlUnitManager = controlUnitManager;
        }
        #endregion

        /// <summary>
        /// Builds the report one line per field, each as "&lt;localized label&gt;:
        /// &lt;value&gt;&lt;unit suffix&gt;&lt;newLine&gt;", with single empty lines between
        /// groups; for example, a CmnProductID of 42 gives "&lt;label&gt;: 42\r\n" with the default
        /// separator. The builder is returned unconverted so the caller can append more or call
        /// ToString. A null rootModel throws NullReferenceException on the first property read,
        /// before anything useful is built.
        /// </summary>
        public StringBuilder GenerateEmailContent(CockpitControlUnitRootModel rootModel, string newLine = "\r\n")
        {
            // Date followed by a 12-hour clock and an AM/PM designator; formatted with
            // InvariantCulture, a local time of 14:05 prints as "02:05 PM" after the eight date
            // digits, whatever the UI culture.
            string format = "yyyyMMdd hh:mm tt";

            var sbEmail = new StringBuilder();

            // Identification and firmware group: values are interpolated as-is, so null strings
            // print as nothing after the colon.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ProductID}: {rootModel.CmnProductID}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ParameterProfileID}: {rootModel.CmnSystemParameterProfileID}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_EventProfileID}: {rootModel.CmnSystemEventProfileID}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_FirmwareVersion}: {rootModel.CmnSystemFirmwareVersion}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_FirmwareSignature}: {rootModel.CmnSystemFirmwareSignature}{newLine}");

            // Appending newLine alone ends up as an empty line, because the previous line already
            // ended with newLine; the same pattern separates every later group.
            sbEmail.Append($"{newLine}");
            // Log statistics, printed as raw numbers without units.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_LogSize}: {rootModel.LogSize}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_LogCount}: {rootModel.LogCount}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_LogIndex}: {rootModel.LogIndex}{newLine}");
            sbEmail.Append($"{newLine}");
            // Version lines for the embedded software components, copied from the model without
            // formatting.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_RTOS_Version}: {rootModel.RTOSVersion}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_HAL_Version}: {rootModel.HALVersion}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_CMIS_Version}: {rootModel.CMSISVersion}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_BDLC_Version}: {rootModel.BDLCVersion}{newLine}");

            sbEmail.Append($"{newLine}");
            // Factory data group; FactoryAssemblyTime is printed with its default ToString, not
            // with the format used for the system time below.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ProductName}: {rootModel.FactoryProductName}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ItemNumber}: {rootModel.FactoryItemNumber}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_SerialNumber}: {rootModel.FactorySerialNumber}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_AssemblyTime}: {rootModel.FactoryAssemblyTime}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OrderNumber}: {rootModel.FactoryOrderNumber}{newLine}");

            sbEmail.Append($"{newLine}");
            // Customer block; no empty line follows it, so the system name and motor type lines
            // continue directly under the country.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_CustomerName}: {rootModel.CustomerName}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_PhoneNumber}: {rootModel.CustomerPhoneNumber}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Street}: {rootModel.CustomerStreet}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_City}: {rootModel.CustomerCity}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Zip}: {rootModel.CustomerZip}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Country}: {rootModel.CustomerCountry}{newLine}");

            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_SystemName}: {rootModel.SystemName}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor_0_Type}: {rootModel.MotorType0}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor_1_Type}: {rootModel.MotorType1}{newLine}");

            sbEmail.Append($"{newLine}");
            // The (int) casts print the enum's numeric code instead of its member name, so a
            // member whose underlying value is 2 shows as "2"; readers of the report need the code
            // tables to interpret these values.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_SystemType}: {(int) rootModel.SystemType}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_DoubleMotor}: {(int) rootModel.SystemDoubleMotor}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor_0_Mode}: {(int) rootModel.SystemMotorMode0}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor_1_Mode}: {(int) rootModel.SystemMotorMode1}{newLine}");

            // The maintenance values are interpolated without a cast, so they appear in their
            // type's default text form.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_MaintenanceWarningEnable}: {rootModel.MaintenanceWarningEnable}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_MaintenanceWarningTrigger}: {rootModel.MaintenanceWarningTrigger}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_MaintenanceWarningInterval}: {rootModel.MaintenanceWarningInterval}{newLine}");

            // The raw Unix timestamp is converted to local time by the service first; the report
            // therefore depends on the time zone of the machine or service doing the conversion.
            var timestamp = _unixTimestampService.ConvertToLocalTime(rootModel.SystemUnixTimestamp);
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Time}: {timestamp.ToString(format, CultureInfo.InvariantCulture)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_VirginFlag}: {rootModel.SystemVirginIsActive}{newLine}");

            // Failure, alarm, warning and status are emitted as integer codes, the same way as the
            // system settings above.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_SystemFailure}: {(int) rootModel.SystemFailure}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_SystemAlarm}: {(int) rootModel.SystemAlarm}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_SystemWarning}: {(int) rootModel.SystemWarning}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_SystemStatus}: {(int) rootModel.SystemStatus}{newLine}");

            sbEmail.Append($"{newLine}");
            // Motor 0 group: mode and status as integer codes, currents followed by a literal "
            // A".
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor0Mode}: {(int) rootModel.MotorModeMotor0}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor0RatedCurrent}: {rootModel.MotorRatedCurrentMotor0} A{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor0Phase1Current}: {rootModel.MotorPhase1CurrentMotor0} A{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor0Phase3Current}: {rootModel.MotorPhase3CurrentMotor0} A{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor0Status}: {(int) rootModel.MotorStatusMotor0}{newLine}");
            // Enum to int to bool: 0 prints "False" and any nonzero code prints "True", so values
            // such as 1 and 2 look the same in the report.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor0WSKEnable}: {Convert.ToBoolean((int) rootModel.MotorWSKMotor0Enable)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor0ThermalProtectionEnable}: {Convert.ToBoolean((int) rootModel.MotorProtectionMotor0Enable)}{newLine}");

            // Motor 1 repeats the motor 0 lines field for field, reading the ...Motor1 properties.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor1Mode}: {(int) rootModel.MotorModeMotor1}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor1RatedCurrent}: {rootModel.MotorRatedCurrentMotor1} A{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor1Phase1Current}: {rootModel.MotorPhase1CurrentMotor1} A{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor1Phase3Current}: {rootModel.MotorPhase3CurrentMotor1} A{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor1Status}: {(int) rootModel.MotorStatusMotor1}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor1WSKEnable}: {Convert.ToBoolean((int) rootModel.MotorWSKMotor1Enable)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Motor1ThermalProtectionEnable}: {Convert.ToBoolean((int) rootModel.MotorProtectionMotor1Enable)}{newLine}");

            // Shared motor features: flags use the same zero/nonzero rule, and times carry
            // hard-coded " s" or " d" suffixes rather than the localized unit labels that GetUnit
            // returns.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OSKEnable}: {Convert.ToBoolean((int) rootModel.MotorOSKEnable)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_DelayedOffEnable}: {Convert.ToBoolean((int) rootModel.MotorDelayedOffEnable)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_DelayedOffTime}: {rootModel.MotorDelayedOffTime} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ForceRunningEnable}: {Convert.ToBoolean((int) rootModel.MotorForceRunningEnable)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_MotorForceRetentionTime}: {rootModel.MotorForceRetentionTime} d{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_MotorForceRunningOnTime}: {rootModel.MotorForceRunningOnTime} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_DelayedOnEnable}: {Convert.ToBoolean((int) rootModel.MotorDelayedOnEnable)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_MotorDelayedOnTime}: {rootModel.MotorDelayedOnTime} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_RuntimeObserverEnable}: {Convert.ToBoolean((int) rootModel.MotorRuntimeObserverEnable)}{newLine}");
            // MaxCycles is a plain count and has no unit suffix, unlike the timespan and retention
            // values that follow it.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_MaxCycles}: {rootModel.MotorRuntimeObserverMaxCycle}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Timespan}: {rootModel.MotorRuntimeObserverTimespan} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_RuntimeObserverRetentionTime}: {rootModel.MotorRuntimeObserverRetention} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_AtexEnable}: {Convert.ToBoolean((int) rootModel.MotorAtexEnable)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_AtexTimeout}: {rootModel.MotorAtexTimeout} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_AtexTimeoutLock}: {rootModel.MotorAtexTimeoutLock} s{newLine}");

            sbEmail.Append($"{newLine}");
            // Level probe group: configuration, active level and each threshold and level switch
            // status as integer codes, then analog currents followed by a literal " mA".
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_LevelProbeConfiguration}: {(int) rootModel.LevelProbeConfiguration}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ActiveLevel}: {(int) rootModel.LevelActiveLevel}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Threshold0Status}: {(int) rootModel.LevelThreshold0Status}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Threshold1Status}: {(int) rootModel.LevelThreshold1Status}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Threshold2Status}: {(int) rootModel.LevelThreshold2Status}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Threshold3Status}: {(int) rootModel.LevelThreshold3Status}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Levelswitch0Status}: {(int) rootModel.Levelswitch0Status}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Levelswitch1Status}: {(int) rootModel.Levelswitch1Status}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Levelswitch2Status}: {(int) rootModel.Levelswitch2Status}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Levelswitch3Status}: {(int) rootModel.Levelswitch3Status}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_AnalogStatus}: {(int) rootModel.LevelAnalogStatus}{newLine}");
            // Analog current values are printed in the numeric form the model holds; no rounding
            // or culture-specific formatting is applied here.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_AnalogActiveCurrent}: {rootModel.LevelAnalogActiveCurrent} mA{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Threshold0Current}: {rootModel.LevelAnalogThreshold0Current} mA{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Threshold1Current}: {rootModel.LevelAnalogThreshold1Current} mA{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_Threshold2Current}: {rootModel.LevelAnalogThreshold2Current} mA{newLine}");

            sbEmail.Append($"{newLine}");
            // M2M relays: each relay state is shown as True/False by the zero/nonzero rule, while
            // its configuration stays a numeric code.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OperatingRelay}: {Convert.ToBoolean((int) rootModel.M2mOperatingRelay)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_CustomRelay0}: {Convert.ToBoolean((int) rootModel.M2mCustomRelay0)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_CustomRelay0Configuration}: {(int) rootModel.M2mCustomRelay0Configuration}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_CustomRelay1}: {Convert.ToBoolean((int) rootModel.M2mCustomRelay1)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_CustomRelay1Configuration}: {(int) rootModel.M2mCustomRelay1Configuration}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_CustomRelay2}: {Convert.ToBoolean((int) rootModel.M2mCustomRelay2)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_CustomRelay2Configuration}: {(int) rootModel.M2mCustomRelay2Configuration}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ExternalOff}: {Convert.ToBoolean((int) rootModel.M2mExternalOffActive)}{newLine}");

            sbEmail.Append($"{newLine}");
            // Datalink group: the two statuses are integer codes, and the three timeouts are shown
            // with a literal seconds suffix.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_RemoteStatus}: {(int) rootModel.DatalinkRemoteStatus}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ServiceStatus}: {(int) rootModel.DatalinkServiceStatus}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_PendingTimeout}: {rootModel.DatalinkRemotePendingTimeout} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ConnectionTimeout}: {rootModel.DatalinkConnectionTimeout} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ResponseTimeout}: {rootModel.DatalinkResponseTimeout} s{newLine}");

            sbEmail.Append($"{newLine}");
            // HMI inputs and feedback, all shown as True/False by the zero/nonzero rule.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ButtonMotor0Manual}: {Convert.ToBoolean((int) rootModel.HmiBtnMotor0ManualIn)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ButtonMotor0Auto}: {Convert.ToBoolean((int) rootModel.HmiBtnMotor0AutoOffIn)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ButtonMotor1Manual}: {Convert.ToBoolean((int) rootModel.HmiBtnMotor1ManualIn)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ButtonMotor1Auto}: {Convert.ToBoolean((int) rootModel.HmiBtnMotor1AutoOffIn)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ButtonMuteShort}: {Convert.ToBoolean((int) rootModel.HmiBtnMuteShortIn)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ButtonMuteLong}: {Convert.ToBoolean((int) rootModel.HmiBtnMuteLongIn)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ButtonConnection}: {Convert.ToBoolean((int) rootModel.HmiBtnConnectionIn)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_KeylockStatus}: {Convert.ToBoolean((int) rootModel.HmiBtnKeylockStatus)}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_ButtonFeedback}: {Convert.ToBoolean((int) rootModel.HmiButtonFeedback)}{newLine}");

            sbEmail.Append($"{newLine}");
            // Statistics: operating times are shown with " s" and switch counts are unitless, in
            // the order total, last 24 h, last 7 days, last month.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_SystemOperatingTotal}: {rootModel.StatisticSystemOperatingTotal} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_MotorOperatingTotal}: {rootModel.StatisticMotorOperatingTotal} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_MotorSwitches}: {rootModel.StatisticMotorSwitchesTotal}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OperatingTimeMotor0Total}: {rootModel.StatisticMotorOperatingMotor0Total} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OperatingTimeMotor0Last24h}: {rootModel.StatisticMotorOperatingMotor024h} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OperatingTimeMotor0Last7days}: {rootModel.StatisticMotorOperatingMotor07d} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OperatingTimeMotor0LastMonth}: {rootModel.StatisticMotorOperatingMotor01m} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_NumberOfSwitchesMotor0Total}: {rootModel.StatisticMotorSwitchesMotor0Total}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_NumberOfSwitchesMotor0Last24h}: {rootModel.StatisticMotorSwitchesMotor024h}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_NumberOfSwitchesMotor0Last7days}: {rootModel.StatisticMotorSwitchesMotor07d}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_NumberOfSwitchesMotor0LastMonth}: {rootModel.StatisticMotorSwitchesMotor01m}{newLine}");

            // The motor 1 statistics follow the same order and units as motor 0, so each line in
            // one block lines up with the matching line in the other.
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OperatingTimeMotor1Total}: {rootModel.StatisticMotorOperatingMotor1Total} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OperatingTimeMotor1Last24h}: {rootModel.StatisticMotorOperatingMotor124h} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OperatingTimeMotor1Last7days}: {rootModel.StatisticMotorOperatingMotor17d} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_OperatingTimeMotor1LastMonth}: {rootModel.StatisticMotorOperatingMotor11m} s{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_NumberOfSwitchesMotor1Total}: {rootModel.StatisticMotorSwitchesMotor1Total}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_NumberOfSwitchesMotor1Last24h}: {rootModel.StatisticMotorSwitchesMotor124h}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_NumberOfSwitchesMotor1Last7days}: {rootModel.StatisticMotorSwitchesMotor17d}{newLine}");
            sbEmail.Append(
                $"{AppResources.CockpitControlUnitStatusPage_Label_Parameter_NumberOfSwitchesMotor1LastMonth}: {rootModel.StatisticMotorSwitchesMotor11m}{newLine}");

            // Every line, including the last, ends with newLine, so the text always finishes with
            // a line break.
            return sbEmail;
        }

        /// <summary>
        /// Returns the localized unit label for the first parameter whose ControlUnit equals
        /// parameterId. The result is an empty string when the list is null, when no parameter
        /// matches, or when the unit has no case below. Only ControlUnit is compared, not IdCase,
        /// so with duplicate ids the earliest entry in the list decides the unit.
        /// </summary>
        public string GetUnit(ExternalControlUnitParameterIdValue parameterId, List<ParameterTExternalEntity> parameters)
        {
            // Stays empty unless a case below assigns it, so callers can append the result without
            // checking for null.
            string result = string.Empty;

            if (parameters != null)
            {
                // FirstOrDefault gives null when nothing matches, and the check below then leaves
                // the result empty.
                ParameterTExternalEntity parameter = parameters.FirstOrDefault(x => x.ControlUnit == parameterId);

                if (parameter != null)
                {
                    // There is no default branch: any unit value not listed here, including a zero
                    // or new enum member, leaves the result empty.
                    switch (parameter.Unit)
                    {
                        case ExternalUnitTValue.Ampere:
                            result = AppResources.Label_UnitOfMeasurement_Ampere;
                            break;
                        case ExternalUnitTValue.M3:
                            result = AppResources.Label_UnitOfMeasurement_CubicMeter;
                            break;
                        case ExternalUnitTValue.Celsius:
                            result = AppResources.Label_UnitOfMeasurement_Celsius;
                            break;
                        case ExternalUnitTValue.CubicMeterPerHour:
                            result = AppResources.Label_UnitOfMeasurement_CubicMeterPerHour;
                            break;
                        case ExternalUnitTValue.Days:
                            result = AppResources.Label_UnitOfMeasurement_Days;
                            break;
                        case ExternalUnitTValue.Hours:
                            result = AppResources.Label_UnitOfMeasurement_Hours;
                            break;
                        case ExternalUnitTValue.Kwh:
                            result = AppResources.Label_UnitOfMeasurement_KiloWattHour;
                            break;
                        case ExternalUnitTValue.Meter:
                            result = AppResources.Label_UnitOfMeasurement_Meter;
                            break;
                        case ExternalUnitTValue.Miliampere:
                            result = AppResources.Label_UnitOfMeasurement_Milliampere;
                            break;
                        case ExternalUnitTValue.Percent:
                            result = AppResources.Label_UnitOfMeasurement_Percent;
                            break;
                        case ExternalUnitTValue.Pmin:
                            result = AppResources.Label_UnitOfMeasurement_PerMinute;
                            break;
                        case ExternalUnitTValue.Seconds:
                            result = AppResources.Label_UnitOfMeasurement_Seconds;
                            break;
                        case ExternalUnitTValue.Watt:
                            result = AppResources.Label_UnitOfMeasurement_Watt;
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fills rootModel in place from the parameters and also collects the characteristics built
        /// for them; the returned tuple holds the same model instance that was passed in, not a
        /// copy. With a null or empty list, nothing is changed and the characteristic list is
        /// empty. A null rootModel fails at GetType only if there is at least one parameter.
        /// </summary>
        public Tuple<CockpitControlUnitRootModel, List<ParameterControlUnitCharacteristicExternalEntity>> MapParametersToModel(CockpitControlUnitRootModel rootModel, List<ParameterTExternalEntity> parameters)
        {
            // Grows as parameters are processed and is passed into each characteristic call, so
            // each call receives the entries already gathered for earlier parameters.
            var characteristics = new List<ParameterControlUnitCharacteristicExternalEntity>();
            // Treats a missing list the same as an empty one, so the loop below simply does not
            // run.
            parameters = parameters ?? new List<ParameterTExternalEntity>();

            foreach (var parameter in parameters)
            {
                // Looked up on the runtime type, so properties declared on a subclass of the model
                // are found as well.
                Type type = rootModel.GetType();

                // Parameters of any other id case, or with a null Value, are skipped completely:
                // they neither add a characteristic nor change a property.
                if (parameter.IdCase == ExternalIdOneofCaseValue.ControlUnit && parameter.Value != null)
                {
                    // A null result adds nothing; the property mapping below still runs for this
                    // parameter either way.
                    var characteristic = _controlUnitManager.MapParameterControlUnitCharacteristic(parameter, characteristics);

                    if (characteristic != null)
                    {
                        characteristics.Add(characteristic);
                    }

                    // Searches the model's public properties for one whose
                    // ControlUnitParamAttribute takes, as its first constructor argument, the same
                    // parameter id. This relies on that attribute's constructor taking the id
                    // first. If two properties carry the same id, only the first one GetProperties
                    // returns is set.
                    PropertyInfo prop = type.GetProperties().FirstOrDefault(
                        p => p.CustomAttributes.Any(
                            catt => catt.AttributeType == typeof(ControlUnitParamAttribute) &&
                                    (ExternalControlUnitParameterIdValue) catt.ConstructorArguments?[0].Value == parameter.ControlUnit
                        )
                    );

                    // Parameters with no matching property leave the model unchanged, but any
                    // characteristic for them has already been collected.
                    if (prop != null)
                    {
                        // A real attribute instance is created here because the match above only
                        // read attribute metadata, and GetValue must be called on the instance.
                        var catt = (ControlUnitParamAttribute) prop.GetCustomAttributes(typeof(ControlUnitParamAttribute)).FirstOrDefault();
                        // Checks again that the instance's id equals the parameter's, so the value
                        // is written only when the constructed attribute agrees with the metadata
                        // match.
                        if (catt != null && parameter.ControlUnit == catt.ControlUnitParameterId)
                        {
                            // Value and scaling are mapped to external models first, because
                            // GetValue takes those model types rather than the entity.
                            ValueTExternalModel outputValue = Mapper.Map<ValueTExternalModel>(parameter.Value);
                            ScalingTExternalModel scaling = Mapper.Map<ScalingTExternalModel>(parameter.Scaling);
                            // The attribute produces the property value from the id case, the
                            // value and the scaling; how it scales or converts is decided inside
                            // the attribute.
                            object outputObject = catt.GetValue(parameter.IdCase, outputValue, scaling);
                            // A null result keeps whatever value the property already held,
                            // instead of clearing it.
                            if (outputObject != null)
                            {
                                // Reflection assignment: if the returned object's type cannot be
                                // assigned to the property, SetValue throws and the rest of the
                                // list is not processed.
                                prop.SetValue(rootModel, outputObject);
                            }
                        }
                    }
                }
            }

            // The tuple pairs the mutated model with every non-null characteristic, in parameter
            // order.
            return new Tuple<CockpitControlUnitRootModel, List<ParameterControlUnitCharacteristicExternalEntity>>(rootModel, characteristics);
        }

        /// <summary>
        /// Creates the startup wizard model from the cockpit model through the inherited mapper, so
        /// it carries whatever values were mapped into rootModel beforehand.
        /// </summary>
        public InitialStartupWizardModel MapToConfigurationModel(CockpitControlUnitRootModel rootModel)
        {
            return Mapper.Map<InitialStartupWizardModel>(rootModel);
        }
    }
}
