/*
 * Lists parameter ids 0 to 63 for one pump kind, contiguous and explicit. The same name can carry
 * a different number in ExternalPumpVariAParameterIdValue. From MediaTemperature at 7, which that
 * list lacks, this list runs one higher than the other up to AdditionalModule, where both reach
 * 17. Converting by number between the two lists therefore changes the meaning.
 */
namespace AlvaNex.Common.Enum.External
{
    public enum ExternalPumpModulAParameterIdValue
    {
        Pumptype = 0,
        SwVersion = 1,
        SerialNumber = 2,
        ManufactureDate = 3,
        Time = 4,
        FlowRate = 5,
        FlowHeight = 6,
        MediaTemperature = 7,
        PowerOutput = 8,
        Speed = 9,
        ControlType = 10,
        NominalValue = 11,
        OperatingHours = 12,
        ElectricalEnergy = 13,
        CurrentAlarm = 14,
        CurrentWarning = 15,
        RelayFunction = 16,
        AdditionalModule = 17,
        SignalOrigin = 18,
        PowerLimitEn = 19,
        TypeOfOperation = 20,
        KeyLock = 21,
        CommandUnlockkey = 22,
        CommandLockkey = 23,
        PumpNumber = 24,
        DigIn1011 = 25,
        Switch1 = 26,
        Switch2 = 27,
        Switch3 = 28,
        PowerLimitMax = 29,
        QMax = 30,
        /// <summary>
        /// Log slot n, from 1 to 5, sits at AlarmLogN = 30 + n, with its AppTime at 40 + n and its
        /// DisTime at 50 + n; the warning slots add 5 to each. For example, AlarmLog3 is 33, 43 and
        /// 53.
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
        AlarmLog1AppTime = 41,
        AlarmLog2AppTime = 42,
        AlarmLog3AppTime = 43,
        AlarmLog4AppTime = 44,
        AlarmLog5AppTime = 45,
        WarnLog1AppTime = 46,
        WarnLog2AppTime = 47,
        WarnLog3AppTime = 48,
        WarnLog4AppTime = 49,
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
        PumpVersionType = 63,
    }
}
