using AlvaNex.Common.Attributes;

namespace AlvaNex.Common.Enum.Pumps
{
    /// <summary>
    /// Status (and alarm or warning log id) of a pump; any value other than Good is a failure,
    /// shown by its member name, with its help text (title, cause, measure) where it has one.
    /// </summary>
    public enum PumpSystemStatusValue
    {
        Good = 0,
        [LogHelpText("PumpStatus_Undervoltage_Title", "PumpStatus_Undervoltage_Cause", "PumpStatus_Undervoltage_Measure")]
        Undervoltage = 2,
        [LogHelpText("PumpStatus_ExternalFault_Title", "PumpStatus_ExternalFault_Cause", "PumpStatus_ExternalFault_Measure")]
        ExternalFault = 3,
        [LogHelpText("PumpStatus_DryRunning_Title", "PumpStatus_DryRunning_Cause", "PumpStatus_DryRunning_Measure")]
        DryRunning = 4,
        [LogHelpText("PumpStatus_MotorOvertemperature_Title", "PumpStatus_MotorOvertemperature_Cause", "PumpStatus_MotorOvertemperature_Measure")]
        MotorOvertemperature = 5,
        [LogHelpText("PumpStatus_SensorFault_Title", "PumpStatus_SensorFault_Cause", "PumpStatus_SensorFault_Measure")]
        SensorFault = 9,
        [LogHelpText("PumpStatus_RotorBlocked_Title", "PumpStatus_RotorBlocked_Cause", "PumpStatus_RotorBlocked_Measure")]
        RotorBlocked = 11,
        [LogHelpText("PumpStatus_Overload_Title", "PumpStatus_Overload_Cause", "PumpStatus_Overload_Measure")]
        Overload = 17,
    }
}
