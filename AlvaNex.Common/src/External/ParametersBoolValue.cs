namespace AlvaNex.Common.Enum.External
{
    /// <summary>
    /// A switch or command parameter value: zero is false, one true.
    /// </summary>
    public enum ParametersBoolValue
    {
        False = 0,
        True = 1,
    }
}
