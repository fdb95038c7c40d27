// Stand-in for the firmware blob storage (Azure Blob Storage), its setup: fills a local Azurite (its development
// account) with what the app reads from container "firmwareremote": per branch info.json, the firmware zip
// and its release JSON with the zip's SHA-256. Branch "dev" publishes a hash that does not match its zip.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;

var container = new BlobContainerClient(args.Length > 0 ? args[0] : "UseDevelopmentStorage=true", "firmwareremote");
container.CreateIfNotExists(PublicAccessType.Blob);
Upload("staging", "AlvaNex_FW_1.2.0", "1.2.0-1", true);
Upload("dev", "AlvaNex_FW_1.3.0", "1.3.0-1", false);

void Upload(string branch, string file, string version, bool hashMatches)
{
    using var zip = new MemoryStream();
    using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
    using (var entry = new StreamWriter(archive.CreateEntry(file + ".bin").Open()))
    {
        entry.Write($"AlvaNex firmware {version}");
    }
    var hash = Convert.ToHexString(SHA256.HashData(hashMatches ? zip.ToArray() : Encoding.UTF8.GetBytes(version))).ToLowerInvariant();
    Put($"{branch}/info.json", $"{{\"Info\":{{\"File\":\"{file}\",\"Version\":\"{version}\"}}}}");
    Put($"{branch}/{file}.zip", zip.ToArray());
    Put($"{branch}/{file}.json", $"{{\"ReleaseInfo\":{{\"Sha256\":\"{hash}\"}}}}");
}

void Put(string name, object content)
{
    var data = content as byte[] ?? Encoding.UTF8.GetBytes((string)content);
    container.GetBlobClient(name).Upload(new BinaryData(data), true);
    Console.WriteLine($"firmwareremote/{name} ({data.Length} bytes)");
}
