/*
 * Caches a single BlobClient together with the URI it was built from. A call with the same URI
 * string reuses the cached client, and a different URI replaces it. The cache is shared by both
 * request services.
 */
using System;
using Azure.Storage.Blobs;

namespace AlvaNex.CloudStorageServices
{
    internal static class BobClientStaticFactory
    {
        private static BlobClient _blobClient;
        private static string _blobUri;
        internal static Func<string, BlobClient> BlobClient { get; } = GetBlobClient;

        private static BlobClient GetBlobClient(string blobUri)
        {
            if (_blobClient is null)
            {
                _blobUri = blobUri;
                return _blobClient = new BlobClient(new Uri(blobUri));
            }

            // The comparison is ordinal and case-sensitive. After a fallback to the secondary URL,
            // the next primary request builds a new client.
            if (blobUri.Equals(_blobUri)) return _blobClient;
            
            _blobUri = blobUri;
            return _blobClient = new BlobClient(new Uri(blobUri));
        }
    }
}
