/*
 * Decides how the cloud firmware version relates to the locally stored one. FirmwareInfoComparison
 * takes Info.Version from both objects and passes them to FirmwareVersionComparison. That class
 * parses each string through FirmwareComparableVersion into a System.Version and ranks the pair
 * once, in its constructor. The result is returned as an already completed task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.DataObjects;
using AlvaNex.Entities;
using AlvaNex.ViewModels.Abstractions;

namespace AlvaNex.ViewModels.FirmwareUpdate
{
    internal class FirmwareVersionComparison
    {
        public FirmwareVersionComparison(string cloudInfoVersionString, string localInfoVersionString)
        {
            ComparisonResult = Compare(cloudInfoVersionString, localInfoVersionString);
        }

        public FirmwareComparisonResultType ComparisonResult { get; }

        private static FirmwareComparisonResultType Compare(string cloudInfoVersionString,
            string localInfoVersionString)
        {
            // The local string is parsed and checked first, so when both strings are unusable the
            // result is NoLocalStoredVersion, not NoCloudVersion.
            var lastPairVersions = new FirmwareComparableVersion(localInfoVersionString).Version;

            if (lastPairVersions is null)
                return FirmwareComparisonResultType.NoLocalStoredVersion;

            var newPairVersions = new FirmwareComparableVersion(cloudInfoVersionString).Version;

            if (newPairVersions is null)
                return FirmwareComparisonResultType.NoCloudVersion;

            // System.Version compares numerically, component by component: cloud "1.10.0-x" beats
            // local "1.9.2-x" because 10 > 9. A missing component counts as lower, so "1.2-x"
            // ranks below "1.2.0-x".
            if (newPairVersions > lastPairVersions)
                return FirmwareComparisonResultType.CloudVersionIsLatest;

            if (newPairVersions == lastPairVersions)
                return FirmwareComparisonResultType.CloudAndLocalStoredVersionsAreTheSame;

            return FirmwareComparisonResultType.CloudVersionIsOld;
        }
    }

    internal class FirmwareComparableVersion
    {
        public FirmwareComparableVersion(string infoVersion)
        {
            Version = ParsedVersion(infoVersion);
        }

        public Version Version { get; }

        private static Version ParsedVersion(string infoVersion)
        {
            // TryParse leaves parsedVersion null when the text is empty or is not a version, so a
            // null Version marks unusable input.
            Version.TryParse(TryParseInfoVersionString(infoVersion), out var parsedVersion);
            return parsedVersion;
        }

        private static string TryParseInfoVersionString(string infoVersion)
        {
            if (string.IsNullOrEmpty(infoVersion))
                return string.Empty;

            var splitInfoVersion = infoVersion.Split('-').ToArray();

            // Only text containing a dash yields a version part: "2.3.1-beta" gives "2.3.1", while
            // "2.3.1" alone splits into a single element and is treated as unparseable.
            if (!splitInfoVersion.Any() || splitInfoVersion.Length <= 1)
                return string.Empty;

            return splitInfoVersion[0];
        }
    }

    public class FirmwareInfoComparison : IFirmwareInfoComparison
    {
        public virtual Task<FirmwareComparisonResultType> CompareFirmwareInfosAsync(IFirmwareInfoEntity entity,
            IFirmwareInfoData firmwareInfoData)
        {
            // A null Info on either side becomes a null string, which parses to a null Version.
            var comparison = new FirmwareVersionComparison(entity.Info?.Version, firmwareInfoData.Info?.Version);
            return Task.FromResult(comparison.ComparisonResult);
        }
    }
}
