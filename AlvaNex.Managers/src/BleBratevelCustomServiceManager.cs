/*
 * Loads BLE service descriptions from an embedded JSON file, deserializes them into local-data
 * models and maps them to entities. The file is read and parsed again on every call because
 * nothing is cached, and GetServiceId builds on the same call.
 */
using System.Collections.Generic;
using System.Linq;
using AlvaNex.Entities;
using AlvaNex.LocalData.Models;
using AlvaNex.Managers.Abstractions;
using AlvaNex.ProtocolServices.Abstractions;

namespace AlvaNex.Managers
{
    public class BleBratevelCustomServiceManager : IBleBratevelCustomServiceManager
    {
        private readonly IAssemblyResourceManager _assemblyResourceManager;
        private readonly IJsonService _jsonService;
        private readonly IServiceEntityMapper _serviceEntityMapper;

        public BleBratevelCustomServiceManager(
            IAssemblyResourceManager assemblyResourceManager,
            IJsonService jsonService,
            IServiceEntityMapper serviceEntityMapper)
        {
            _assemblyResourceManager = assemblyResourceManager;
            _jsonService = jsonService;
            _serviceEntityMapper = serviceEntityMapper;
        }

        public virtual IEnumerable<BleBratevelCustomServiceEntity> GetAvailableServices()
        {
            // The name must match the embedded file's manifest resource name exactly, including
            // its namespace prefix.
            var fileContents = _assemblyResourceManager.GetResourceAsString("AlvaNex.LocalData.Files.bleBratevelCustomService.json");
            var result = _jsonService.DeserializeObject<BleServiceRootLocalData>(fileContents);
            var mappedResult = _serviceEntityMapper.Map<List<BleBratevelCustomServiceEntity>>(result.BleServices);

            // A null mapping becomes an empty sequence, so callers can enumerate without checking
            // for null.
            return mappedResult ?? Enumerable.Empty<BleBratevelCustomServiceEntity>(); 
        }

        public virtual string GetServiceId()
        {
            // The null checks also cover an override of GetAvailableServices that returns null.
            // Only the first service's Uuid is used, and an empty list gives an empty string.
            return GetAvailableServices()?.FirstOrDefault()?.Uuid ?? string.Empty;
        }
    }
}
