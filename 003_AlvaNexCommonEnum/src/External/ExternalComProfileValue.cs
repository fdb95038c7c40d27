namespace AlvaNex.Common.Enum.External
{
    /// <summary>
    /// Zero is reserved for an unknown profile.
    /// </summary>
    public enum ExternalComProfileValue
    {
        Unknown = 0,
        Dismessa = 1,
        ModulA = 2,
        VariA = 3,
    }
}
