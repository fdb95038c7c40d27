namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Status code of the unit; the app only reports its number.
    /// </summary>
    public enum ControlUnitSystemStatusValue
    {
    }
}
