namespace AlvaNex.Models
{
    /// <summary>
    /// The configuration-detail section each part of the Dismessa configuration opens, as the
    /// parameter name the detail page shows.
    /// </summary>
    public static class DismessaConfigurationSection
    {
        public const string Cockpit = nameof(Cockpit);
        public const string PressureSensor = "PressureSensorResolution";
        public const string SensorThreshold = "PressureSensorTriggerLevel";
        public const string PumpsDelay = "DelayTime";
        public const string RelaysConfig = "Relay";
    }
}
