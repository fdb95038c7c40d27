namespace AlvaNex.ViewModels.Abstractions
{
    /// <summary>
    /// How the cloud firmware version compares with the one stored on the phone.
    /// </summary>
    public enum FirmwareComparisonResultType
    {
        NoLocalStoredVersion,
        NoCloudVersion,
        CloudVersionIsLatest,
        CloudAndLocalStoredVersionsAreTheSame,
        CloudVersionIsOld
    }
}
