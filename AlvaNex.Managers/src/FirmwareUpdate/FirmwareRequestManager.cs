/*
 * Fetches firmware metadata for a chosen cloud branch as a JSON string and fills a firmware info
 * entity, obtained from an injected factory, with it. Azure request failures are rethrown as
 * CloudServiceRequestException carrying the same message.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using AlvaNex.Common.Exceptions;
using AlvaNex.Entities;
using AlvaNex.CloudStorageServices.Abstractions;
using AlvaNex.Managers.Abstractions;
using Newtonsoft.Json;

namespace AlvaNex.Managers.FirmwareUpdate
{
    public class FirmwareRequestManager : IFirmwareRequestManager
    {
        private readonly IFirmwareMetadataRequestService _firmwareMetadataRequestService;
        private readonly IFirmwareInfoEntityFactory _firmwareInfoEntityFactory;
        
        public FirmwareRequestManager(IFirmwareMetadataRequestService firmwareMetadataRequestService,
                                      IFirmwareInfoEntityFactory firmwareInfoEntityFactory)
        {
            _firmwareMetadataRequestService = firmwareMetadataRequestService;
            _firmwareInfoEntityFactory = firmwareInfoEntityFactory;
        }

        public virtual async Task<IFirmwareInfoEntity> GetFirmwareEntityAsync(string selectedCloudBranch)
        {
            var metadata = await HandleFirmwareMetaDataRequestAsync(selectedCloudBranch);
            
            var firmwareInfoEntity = _firmwareInfoEntityFactory.Factory();
            // PopulateObject sets only the members present in the JSON, and the others keep
            // whatever the factory gave them. Malformed JSON throws a Json.NET exception that is
            // not translated.
            JsonConvert.PopulateObject(metadata, firmwareInfoEntity);
            return firmwareInfoEntity;
        }
        
        internal async Task<string> HandleFirmwareMetaDataRequestAsync(string selectedCloudBranch)
        {
            try
            {
                // Only Azure RequestFailedException is converted; the new exception takes just its
                // message, not the original as an inner exception.
                return await _firmwareMetadataRequestService.GetFirmwareMetaDataAsync(selectedCloudBranch);
            }
            catch (Azure.RequestFailedException e)
            {
                throw new CloudServiceRequestException(e.Message);
            }
        }
    }
}
