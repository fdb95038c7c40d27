namespace AlvaNex.Common.Enum.ControlUnit
{
    /// <summary>
    /// Failure codes of the unit, also the ids of its failure log entries; zero is no failure.
    /// The cockpit shows a failure by its member name.
    /// </summary>
    public enum ControlUnitSystemFailureValue
    {
        CMN_FAILURE_NO_FAILURE = 0,
    }
}
