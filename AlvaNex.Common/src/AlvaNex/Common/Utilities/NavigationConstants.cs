namespace AlvaNex.Common.Utilities
{
    /// <summary>
    /// Navigation parameter keys shared by the device connection pages.
    /// </summary>
    public static class NavigationConstants
    {
        public const string PageNameParameter = nameof(PageNameParameter);
        public const string ShouldExitConnection = nameof(ShouldExitConnection);
        public const string SelectedGatewayDevice = nameof(SelectedGatewayDevice);
        public const string GatewayConnectionListModel = nameof(GatewayConnectionListModel);
    }
}
