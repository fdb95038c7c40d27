/*
 * Facade over injected metadata and file request services. It implements both contracts and
 * forwards each call unchanged to the matching collaborator, so callers can depend on one object.
 * It adds no caching, retry or error handling, and exceptions from the collaborators pass straight
 * through. The methods are virtual so a subclass can override them.
 */
using System.Threading.Tasks;
using AlvaNex.CloudStorageServices.Abstractions;

namespace AlvaNex.CloudStorageServices
{
    public class CloudStorageServices : ICloudStorageServices, IFirmwareMetadataRequestService, IFirmwareFileRequestService
    {
        private readonly IFirmwareMetadataRequestService _firmwareMetadataRequestService;
        private readonly IFirmwareFileRequestService _firmwareFileRequestService;

        /// <summary>
        /// Both collaborators are stored without null checks, so a null here only fails when the
        /// matching method is first called.
        /// </summary>
        public CloudStorageServices(IFirmwareMetadataRequestService firmwareMetadataRequestService, IFirmwareFileRequestService firmwareFileRequestService)
        {
            _firmwareMetadataRequestService = firmwareMetadataRequestService;
            _firmwareFileRequestService = firmwareFileRequestService;
        }

        /// <summary>
        /// Awaits the metadata service and returns its string as is.
        /// </summary>
        public virtual async Task<string> GetFirmwareMetaDataAsync(string selectedCloudBranch)
        {
            var firmwareMetaData = await _firmwareMetadataRequestService.GetFirmwareMetaDataAsync(selectedCloudBranch);

            return firmwareMetaData;
        }

        /// <summary>
        /// Awaits the file service and returns its byte array as is.
        /// </summary>
        public virtual async Task<byte[]> GetFileAsync(string fileName, string selectedCloudBranch)
        {
            var fileBytes = await _firmwareFileRequestService.GetFileAsync(fileName, selectedCloudBranch);

            return fileBytes;
        }
    }
}
