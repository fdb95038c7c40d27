/*
 * Turns a blob download response whose raw HTTP response reports an error into a
 * CloudServiceRequestException that carries the reason phrase.
 */
using Azure;
using Azure.Storage.Blobs.Models;
using AlvaNex.Common.Exceptions;

namespace AlvaNex.CloudStorageServices
{
    internal static class CloudServiceResponseExtensions
    {
        internal static void EnsureResponseIsSuccess(this Response<BlobDownloadInfo> downloadInfoResponse)
        {
            var resp = downloadInfoResponse.GetRawResponse();

            if (!resp.IsError) return;
            
            var message = resp.ReasonPhrase;
            throw new CloudServiceRequestException(message);
        }
    }
}
