/*
 * Fetches a branch's info.json from blob storage and returns it as a string. It uses the same
 * primary-then-secondary fallback and success check as the file download. The content is buffered
 * in memory, then read back as text.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Azure;
using Azure.Storage.Blobs;
using AlvaNex.CloudStorageServices.Abstractions;
using AlvaNex.Common.Constants;

namespace AlvaNex.CloudStorageServices
{
    public class FirmwareMetadataRequestService : IFirmwareMetadataRequestService
    {
        public virtual async Task<string> GetFirmwareMetaDataAsync(string selectedCloudBranch)
        {
            // Lowercasing gives every casing of a branch name the same path.
            var branch = selectedCloudBranch.ToLower();
            var url =
                WebServiceSettings.ApplyToBlob($"https://firmwarestore.example/firmwareremote/{branch}/info.json?sas-token-primary-placeholder");
            var secondaryUrl =
                WebServiceSettings.ApplyToBlob($"https://firmwarestore.example/firmwareremote/{branch}/info.json?sas-token-secondary-placeholder");

            Response<Azure.Storage.Blobs.Models.BlobDownloadInfo> downloadInfoResponse;

            // Only RequestFailedException triggers the secondary URL. Other errors have their
            // message logged and are rethrown.
            try
            {
                downloadInfoResponse = await BobClientStaticFactory.BlobClient(url).DownloadAsync();
            }
            catch (RequestFailedException)
            {
                downloadInfoResponse = await BobClientStaticFactory.BlobClient(secondaryUrl).DownloadAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }

            // Unlike the file download, a null response has no guard here.
            downloadInfoResponse.EnsureResponseIsSuccess();

            using var memoryStream = new MemoryStream();
            using var blobDownloadInfo = downloadInfoResponse.Value;
            await blobDownloadInfo.Content.CopyToAsync(memoryStream);

            // CopyToAsync leaves the position at the end of the stream. Without this rewind, the
            // reader would return an empty string.
            memoryStream.Position = 0;

            using var reader = new StreamReader(memoryStream);
            return await reader.ReadToEndAsync();
        }
    }
}
