/*
 * Numbers the parameters of the VariA pump for the protobuf contract variA_parameterId_t. Values
 * run without gaps from 0 to 62. Up to the switch entries the layout follows
 * ExternalPumpModulAParameterIdEnumContract but with different members, so many shared names carry
 * other numbers here. From AlarmLog1 through SystemStatus the numbers match the ModulA enum member
 * for member, though a few C# names are spelled differently.
 */
using ProtoBuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.DataContracts.Enums
{
    /// <summary>
    /// This enum is separate from ExternalVariAParameterIdEnumContract, whose contract name has no
    /// _t suffix and which holds one member. Protobuf encodes the integer values here, so
    /// renumbering a member changes which parameter existing messages refer to.
    /// </summary>
    [ProtoContract(Name = @"variA_parameterId_t")]
    public enum ExternalPumpVariAParameterIdEnumContract
    {
        [ProtoEnum(Name = @"variA_pump_type")]
        PumpType = 0,
        [ProtoEnum(Name = @"variA_sw_version")]
        SwVersion = 1,
        [ProtoEnum(Name = @"variA_serial_number")]
        SerialNumber = 2,
        [ProtoEnum(Name = @"variA_manufacture_date")]
        ManufactureDate = 3,
        [ProtoEnum(Name = @"variA_time")]
        Time = 4,
        [ProtoEnum(Name = @"variA_flow_rate")]
        FlowRate = 5,
        [ProtoEnum(Name = @"variA_flow_height")]
        FlowHeight = 6,
        /// <summary>
        /// No MediaTemperature entry precedes this one, so PowerOutput is 7 here but 8 in the
        /// ModulA enum, and each member through CurrentWarning stays one below its ModulA namesake.
        /// </summary>
        [ProtoEnum(Name = @"variA_power_output")]
        PowerOutput = 7,
        [ProtoEnum(Name = @"variA_speed")]
        Speed = 8,
        [ProtoEnum(Name = @"variA_control_type")]
        ControlType = 9,
        [ProtoEnum(Name = @"variA_nominal_value")]
        NominalValue = 10,
        [ProtoEnum(Name = @"variA_operating_hours")]
        OperatingHours = 11,
        [ProtoEnum(Name = @"variA_electrical_energy")]
        ElectricalEnergy = 12,
        [ProtoEnum(Name = @"variA_current_alarm")]
        CurrentAlarm = 13,
        [ProtoEnum(Name = @"variA_current_warning")]
        CurrentWarning = 14,
        /// <summary>
        /// Two relay entries at 15 and 16 take the place of the single ModulA RelayFunction. That
        /// brings AdditionalModule to 17 in both enums.
        /// </summary>
        [ProtoEnum(Name = @"variA_relay_1")]
        Relay1 = 15,
        [ProtoEnum(Name = @"variA_relay_2")]
        Relay2 = 16,
        [ProtoEnum(Name = @"variA_additional_module")]
        AdditionalModule = 17,
        [ProtoEnum(Name = @"variA_signal_origin")]
        SignalOrigin = 18,
        /// <summary>
        /// No power-limit entry comes before this one, so TypeOfOperation is 19 here but 20 in the
        /// ModulA enum.
        /// </summary>
        [ProtoEnum(Name = @"variA_type_of_operation")]
        TypeOfOperation = 19,
        [ProtoEnum(Name = @"variA_key_lock")]
        KeyLock = 20,
        [ProtoEnum(Name = @"variA_command_unlockKey")]
        CommandUnlockkey = 21,
        [ProtoEnum(Name = @"variA_command_lockKey")]
        CommandLockkey = 22,
        [ProtoEnum(Name = @"variA_pump_number")]
        PumpNumber = 23,
        /// <summary>
        /// Three digital inputs (24 to 26) and four switches (27 to 30) fill the values before the
        /// log block. AlarmLog1 therefore starts at 31, matching the ModulA enum.
        /// </summary>
        [ProtoEnum(Name = @"variA_dig_in_1011")]
        DigIn1011 = 24,
        [ProtoEnum(Name = @"variA_dig_in_1015")]
        DigIn1015 = 25,
        [ProtoEnum(Name = @"variA_dig_in_1016")]
        DigIn1016 = 26,
        [ProtoEnum(Name = @"variA_switch_1")]
        Switch1 = 27,
        [ProtoEnum(Name = @"variA_switch_2")]
        Switch2 = 28,
        [ProtoEnum(Name = @"variA_switch_3")]
        Switch3 = 29,
        [ProtoEnum(Name = @"variA_switch_4")]
        Switch4 = 30,
        /// <summary>
        /// Alarm log slot n is 30+n and warning log slot n is 35+n: AlarmLog2 is 32 and WarnLog4 is
        /// 39.
        /// </summary>
        [ProtoEnum(Name = @"variA_alarm_log_1")]
        AlarmLog1 = 31,
        [ProtoEnum(Name = @"variA_alarm_log_2")]
        AlarmLog2 = 32,
        [ProtoEnum(Name = @"variA_alarm_log_3")]
        AlarmLog3 = 33,
        [ProtoEnum(Name = @"variA_alarm_log_4")]
        AlarmLog4 = 34,
        [ProtoEnum(Name = @"variA_alarm_log_5")]
        AlarmLog5 = 35,
        [ProtoEnum(Name = @"variA_warn_log_1")]
        WarnLog1 = 36,
        [ProtoEnum(Name = @"variA_warn_log_2")]
        WarnLog2 = 37,
        [ProtoEnum(Name = @"variA_warn_log_3")]
        WarnLog3 = 38,
        [ProtoEnum(Name = @"variA_warn_log_4")]
        WarnLog4 = 39,
        [ProtoEnum(Name = @"variA_warn_log_5")]
        WarnLog5 = 40,
        /// <summary>
        /// Each app_time entry sits 10 above its log entry: AlarmlLog1AppTime is 41 for AlarmLog1
        /// at 31, and Warnlog4AppTime is 49 for WarnLog4 at 39.
        /// </summary>
        [ProtoEnum(Name = @"variA_alarm_log_1_app_time")]
        AlarmlLog1AppTime = 41,
        [ProtoEnum(Name = @"variA_alarm_log_2_app_time")]
        AlarmLog2AppTime = 42,
        [ProtoEnum(Name = @"variA_alarm_log_3_app_time")]
        AlarmLog3AppTime = 43,
        [ProtoEnum(Name = @"variA_alarm_log_4_app_time")]
        AlarmLog4AppTime = 44,
        [ProtoEnum(Name = @"variA_alarm_log_5_app_time")]
        AlarmLog5AppTime = 45,
        [ProtoEnum(Name = @"variA_warn_log_1_app_time")]
        WarnLog1AppTime = 46,
        [ProtoEnum(Name = @"variA_warn_log_2_app_time")]
        WarnLog2AppTime = 47,
        [ProtoEnum(Name = @"variA_warn_log_3_app_time")]
        WarnLog3AppTime = 48,
        [ProtoEnum(Name = @"variA_warn_log_4_app_time")]
        Warnlog4AppTime = 49,
        [ProtoEnum(Name = @"variA_warn_log_5_app_time")]
        WarnLog5AppTime = 50,
        /// <summary>
        /// Each dis_time entry sits 20 above its log entry: AlarmLog1DisTime is 51 for AlarmLog1 at
        /// 31, and WarnLog5DisTime is 60 for WarnLog5 at 40.
        /// </summary>
        [ProtoEnum(Name = @"variA_alarm_log_1_dis_time")]
        AlarmLog1DisTime = 51,
        [ProtoEnum(Name = @"variA_alarm_log_2_dis_time")]
        AlarmLog2DisTime = 52,
        [ProtoEnum(Name = @"variA_alarm_log_3_dis_time")]
        AlarmLog3DisTime = 53,
        [ProtoEnum(Name = @"variA_alarm_log_4_dis_time")]
        AlarmLog4DisTime = 54,
        [ProtoEnum(Name = @"variA_alarm_log_5_dis_time")]
        AlarmLog5DisTime = 55,
        [ProtoEnum(Name = @"variA_warn_log_1_dis_time")]
        WarnLog1DisTime = 56,
        [ProtoEnum(Name = @"variA_warn_log_2_dis_time")]
        WarnLog2DisTime = 57,
        [ProtoEnum(Name = @"variA_warn_log_3_dis_time")]
        WarnLog3DisTime = 58,
        [ProtoEnum(Name = @"variA_warn_log_4_dis_time")]
        WarnLog4DisTime = 59,
        [ProtoEnum(Name = @"variA_warn_log_5_dis_time")]
        WarnLog5DisTime = 60,
        [ProtoEnum(Name = @"variA_cmd_system_confirm_alarm")]
        CmdSystemConfirmAlarm = 61,
        /// <summary>
        /// SystemStatus is the last member, so 63, which the ModulA enum uses for PumpVersionType,
        /// has no name in this enum.
        /// </summary>
        [ProtoEnum(Name = @"variA_system_status")]
        SystemStatus = 62,
    }
}
