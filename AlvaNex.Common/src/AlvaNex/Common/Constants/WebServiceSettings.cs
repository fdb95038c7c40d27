using System;

namespace AlvaNex.Common.Constants
{
    /// <summary>
    /// One switch that points the web services and the firmware blob storage at another machine
    /// (e.g. "http://127.0.0.1:5080/"); unset, the code's own URLs are used. Defaults to the
    /// environment variable ALVANEX_BASE_URL.
    /// </summary>
    public static class WebServiceSettings
    {
        public const string BaseUrlVariable = "ALVANEX_BASE_URL";

        /// <summary>
        /// Local blob storage (Azurite) listens on this port of the override's host, path-style
        /// under this account.
        /// </summary>
        public const int BlobStoragePort = 10000;

        public const string BlobStorageAccount = "devstoreaccount1";

        public static string BaseUrlOverride { get; set; } = Environment.GetEnvironmentVariable(BaseUrlVariable);

        /// <summary>
        /// Replaces scheme, host and port of the URL by the override's, keeping path and query.
        /// </summary>
        public static string ApplyTo(string url)
        {
            if (string.IsNullOrWhiteSpace(BaseUrlOverride))
                return url;

            var target = new Uri(BaseUrlOverride);
            return new UriBuilder(new Uri(url.Trim())) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri.AbsoluteUri;
        }

        /// <summary>
        /// Turns a blob URL into the path-style URL of the local storage on the override's host:
        /// http://host:10000/devstoreaccount1/{container}/{blob}?{query}.
        /// </summary>
        public static string ApplyToBlob(string url)
        {
            if (string.IsNullOrWhiteSpace(BaseUrlOverride))
                return url;

            var source = new Uri(url);
            return new UriBuilder(source)
            {
                Scheme = Uri.UriSchemeHttp,
                Host = new Uri(BaseUrlOverride).Host,
                Port = BlobStoragePort,
                Path = "/" + BlobStorageAccount + source.AbsolutePath
            }.Uri.AbsoluteUri;
        }
    }
}
