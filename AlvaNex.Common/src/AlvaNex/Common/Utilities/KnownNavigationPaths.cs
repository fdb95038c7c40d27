namespace AlvaNex.Common.Utilities
{
    /// <summary>
    /// Page names passed as PageNameParameter to the connection pages, which go on to that page
    /// once a device is connected.
    /// </summary>
    public static class KnownNavigationPaths
    {
        public const string Cockpit = nameof(Cockpit);
        public const string Configuration = nameof(Configuration);
        public const string Log = nameof(Log);
    }
}
