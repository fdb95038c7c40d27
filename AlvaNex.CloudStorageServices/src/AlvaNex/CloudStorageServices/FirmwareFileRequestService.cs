/*
 * Downloads a firmware file from blob storage and returns its contents as a byte array. The
 * primary URL is tried first, and the secondary is tried only when the first download throws
 * RequestFailedException. The successful response is checked for an error status, then its content
 * stream is copied into memory.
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
    public class FirmwareFileRequestService : IFirmwareFileRequestService
    {
        public virtual async Task<byte[]> GetFileAsync(string fileName, string selectedCloudBranch)
        {
            // Lowercasing makes "Beta" and "beta" resolve to the same blob path.
            var branch = selectedCloudBranch.ToLower();
            var url =
                WebServiceSettings.ApplyToBlob($"https://firmwarestore.example/firmwareremote/{branch}/{fileName}?sas-token-primary-placeholder");
            var secondarylUrl =
                WebServiceSettings.ApplyToBlob($"https://firmwarestore.example/firmwareremote/{branch}/{fileName}?sas-token-secondary-placeholder");

            Response<Azure.Storage.Blobs.Models.BlobDownloadInfo> downloadInfoResponse;

            // If the secondary request also fails, its exception escapes this method uncaught. Any
            // other exception from the primary request is written to the console and rethrown.
            try
            {
                downloadInfoResponse = await BobClientStaticFactory.BlobClient(url).DownloadAsync();
            }
            catch (RequestFailedException)
            {
                downloadInfoResponse = await BobClientStaticFactory.BlobClient(secondarylUrl).DownloadAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }


            // On a null response, the method returns an empty array instead of throwing.
            if (downloadInfoResponse is null)
            {
                return Array.Empty<byte>();
            }


            // This throws before any content is read when the raw response reports an error.
            downloadInfoResponse.EnsureResponseIsSuccess();

            // Both the stream and the download info are disposed when the method returns.
            using var memoryStream = new MemoryStream();
            using var blobDownloadInfo = downloadInfoResponse.Value;
            await blobDownloadInfo.Content.CopyToAsync(memoryStream);
            return memoryStream.ToArray();
        }
    }
}
