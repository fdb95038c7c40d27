namespace AlvaNex.Common.Enum.External
{
    /// <summary>
    /// Zero is reserved for an unknown profile.
    /// </summary>
    public enum ExternalComProfileValue
    {
        Unknown = 0,
        Dismessa = 1,
        /// <summary>
        /// A control unit announces itself with profile 1, the number comProfile_t names dismessa.
        /// </summary>
        ControlUnit = 1,
        ModulA = 2,
        VariA = 3,
    }
}
