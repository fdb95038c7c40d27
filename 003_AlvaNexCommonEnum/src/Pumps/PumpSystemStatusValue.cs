namespace AlvaNex.Common.Enum.Pumps
{
    /// <summary>
    /// Status (and alarm or warning log id) of a pump; any value other than Good is a failure,
    /// shown by its member name.
    /// </summary>
    public enum PumpSystemStatusValue
    {
        Good = 0,
    }
}
