/*
 * Lists parameter ids 0 to 62 for the second pump kind, contiguous and explicit. Below 17 the
 * numbers differ from ExternalPumpModulAParameterIdValue; for example, PowerOutput is 7 here and 8
 * there. AdditionalModule at 17, SignalOrigin at 18 and the block from 31 to 62 match that list.
 */
namespace AlvaNex.Common.Enum.External
{
    public enum ExternalPumpVariAParameterIdValue
    {
        PumpType = 0,
        SwVersion = 1,
        SerialNumber = 2,
        ManufactureDate = 3,
        Time = 4,
        FlowRate = 5,
        FlowHeight = 6,
        PowerOutput = 7,
        Speed = 8,
        ControlType = 9,
        NominalValue = 10,
        OperatingHours = 11,
        ElectricalEnergy = 12,
        CurrentAlarm = 13,
        CurrentWarning = 14,
        Relay1 = 15,
        Relay2 = 16,
        AdditionalModule = 17,
        SignalOrigin = 18,
        TypeOfOperation = 19,
        KeyLock = 20,
        CommandUnlockkey = 21,
        CommandLockkey = 22,
        PumpNumber = 23,
        DigIn1011 = 24,
        DigIn1015 = 25,
        DigIn1016 = 26,
        Switch1 = 27,
        Switch2 = 28,
        Switch3 = 29,
        Switch4 = 30,
        /// <summary>
        /// Alarm log slot n, from 1 to 5, is 30 + n, with its AppTime at 40 + n and its DisTime at
        /// 50 + n; the warning slots add 5, so WarnLog2AppTime is 47.
        /// </summary>
        AlarmLog1 = 31,
        AlarmLog2 = 32,
        AlarmLog3 = 33,
        AlarmLog4 = 34,
        AlarmLog5 = 35,
        WarnLog1 = 36,
        WarnLog2 = 37,
        WarnLog3 = 38,
        WarnLog4 = 39,
        WarnLog5 = 40,
        AlarmlLog1AppTime = 41,
        AlarmLog2AppTime = 42,
        AlarmLog3AppTime = 43,
        AlarmLog4AppTime = 44,
        AlarmLog5AppTime = 45,
        WarnLog1AppTime = 46,
        WarnLog2AppTime = 47,
        WarnLog3AppTime = 48,
        Warnlog4AppTime = 49,
        WarnLog5AppTime = 50,
        AlarmLog1DisTime = 51,
        AlarmLog2DisTime = 52,
        AlarmLog3DisTime = 53,
        AlarmLog4DisTime = 54,
        AlarmLog5DisTime = 55,
        WarnLog1DisTime = 56,
        WarnLog2DisTime = 57,
        WarnLog3DisTime = 58,
        WarnLog4DisTime = 59,
        WarnLog5DisTime = 60,
        CmdSystemConfirmAlarm = 61,
        SystemStatus = 62,
    }
}
