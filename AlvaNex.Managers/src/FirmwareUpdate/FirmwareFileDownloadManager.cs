/*
 * Downloads firmware files from cloud storage into a firmware folder under the cache directory,
 * then checks the zip against the SHA-256 listed in the release JSON. Every named file is fetched
 * and written concurrently, and the check runs only once all of them succeed. Request failures
 * become CloudServiceRequestException and write failures become DownloadedFileIOException. Any
 * failure while checking, a mismatch included, surfaces as FirmwareFileIntegrityException.
 * Directory creation and hash retrieval are virtual, so a subclass can replace them.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using AutoMapper;
using AlvaNex.Common.Exceptions;
using AlvaNex.Entities;
using AlvaNex.CloudStorageServices.Abstractions;
using AlvaNex.Managers.Abstractions;
using Newtonsoft.Json;
using Xamarin.Essentials.Interfaces;

namespace AlvaNex.Managers.FirmwareUpdate
{
    public class FirmwareFileDownloadManager : IFirmwareFileDownloadManager
    {
        private readonly IFirmwareFileRequestService _firmwareFileRequestService;
        private readonly IFileSystem _fileSystem;
        private readonly IReleaseInfoEntityFactory _releaseInfoEntityFactory;
        
        public FirmwareFileDownloadManager(IFirmwareFileRequestService firmwareFileRequestService,
                                                 IFileSystem fileSystem,
                                                 IReleaseInfoEntityFactory releaseInfoEntityFactory)
        {
            _firmwareFileRequestService = firmwareFileRequestService;
            _fileSystem = fileSystem;
            _releaseInfoEntityFactory = releaseInfoEntityFactory;
        }
        
        public virtual async Task DownloadFilesAsync(IFirmwareInfoEntity firmwareEntity, string selectedCloudBranch)
        {
            var directoryPath = CreateAndGetDirectoryPath();

            // Each file name gets its own fetch-then-write task. WhenAll awaits them all and
            // rethrows if any fails, in which case the integrity check below never runs.
            await Task.WhenAll(firmwareEntity.FileNames.Select(async (fileName) =>
            {
                var file = await HandleFileRequestAsync(fileName, selectedCloudBranch);
                HandleFirmwareFileWrite(file, directoryPath, fileName);
            }));
            
            HandleDownloadedZipFileIntegrityChecking(firmwareEntity, directoryPath);
        }

        protected virtual string CreateAndGetDirectoryPath()
        {
            var cacheDir = Path.Combine(_fileSystem.CacheDirectory, "firmware");
            
            // CreateDirectory does nothing when the folder already exists, so repeat downloads
            // reuse it and WriteAllBytes overwrites files of the same name.
            Directory.CreateDirectory(cacheDir);
            return cacheDir;
        }
        
        internal async Task<byte[]> HandleFileRequestAsync(string fileName, string selectedCloudBranch)
        {
            try
            {
                // Only Azure RequestFailedException is translated, keeping its message; other
                // exceptions pass through unchanged.
                return await _firmwareFileRequestService.GetFileAsync(fileName, selectedCloudBranch);
            }
            catch (Azure.RequestFailedException e)
            {
                throw new CloudServiceRequestException(e.Message);
            }
        }

        /// <summary>
        /// Any write error, such as a missing directory or denied access, is wrapped with the
        /// original kept as the inner exception.
        /// </summary>
        internal static void HandleFirmwareFileWrite(byte[] file, string directoryPath, string fileName)
        {
            try
            {
                File.WriteAllBytes(Path.Combine(directoryPath, fileName), file);
            }
            catch (Exception e)
            {
                throw new DownloadedFileIOException(e, e.Message);
            }
        }
        
        internal void HandleDownloadedZipFileIntegrityChecking(IFirmwareInfoEntity firmwareInfoEntity,
                                                               string directory)
        {
            try
            {
                var (jsonHashSum, computedZipHashSum) = GetComparableHashes(firmwareInfoEntity,
                                                                             directory);
                
                // Both hashes arrive trimmed and lower-cased, so this is an exact match after that
                // normalization.
                if (!jsonHashSum.Equals(computedZipHashSum))
                {
                    // This wont have any inner exception - strictly needed for user display purposes.
                    throw new FirmwareFileIntegrityException(null, "Integrity does not check.");
                }
            }
            catch (Exception e)
            {
                // This catches everything raised during the check: missing files, bad JSON, and
                // the mismatch thrown above. The mismatch therefore arrives wrapped inside a
                // second FirmwareFileIntegrityException that carries the same message.
                throw new FirmwareFileIntegrityException(e, e.Message);
            }
        }
        
        protected virtual (string jsonHashSum, string computedZipHashSum) GetComparableHashes(IFirmwareInfoEntity firmwareInfoEntity,
                                                                                              string directory)
        {
            var jsonFileInfoPath = Path.Combine(
                directory,
                firmwareInfoEntity.ReleaseJsonFileName);
                               
            var shaHash = ExtractReleaseInfoShaHash(_releaseInfoEntityFactory.Factory(),
                                                               jsonFileInfoPath);
            if (shaHash == null)
            {
                shaHash = string.Empty;
            }

            var zipHashSum = GetZipFileComputedHash(
                Path.Combine(
                    directory,
                    firmwareInfoEntity.ZipFileName)) ?? string.Empty;
            
            // Example: a JSON value " AB12 " and a computed "ab12" both normalize to "ab12" and
            // match.
            return (shaHash.Trim().ToLower(), zipHashSum.Trim().ToLower());
        }

        internal static string ExtractReleaseInfoShaHash(IReleaseInfoEntity releaseInfoEntity,
                                                       string releaseJsonFilePath)
        {
            // PopulateObject writes the values found in the UTF-8 JSON text onto the entity
            // supplied by the factory.
            JsonConvert.PopulateObject(File.ReadAllText(releaseJsonFilePath, Encoding.UTF8),
                releaseInfoEntity);

            // A release JSON without Sha256 yields an empty string, which fails the comparison
            // because the computed hash is never empty.
            return releaseInfoEntity.ReleaseInfo.Sha256 ?? string.Empty;
        }
        
        internal static string GetZipFileComputedHash(string zipFilePath)
        {
           using var algorithm = SHA256.Create();
           using var stream = File.Open(zipFilePath, FileMode.Open, FileAccess.Read);
           stream.Position = 0;
           var hashByte = algorithm.ComputeHash(stream);
           var sb = new StringBuilder();
           // Each of the 32 hash bytes becomes two lowercase hex digits, giving a 64-character
           // string; for example, byte 0x0A appends "0a".
           foreach (var hashChar in hashByte)
           {
               sb.Append(hashChar.ToString("x2"));
           }
           return  sb.ToString();
        }
        
    }
}
