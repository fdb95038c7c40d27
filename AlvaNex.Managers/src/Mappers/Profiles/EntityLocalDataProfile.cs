/*
 * Turns deserialized bundled data (sortiment, BLE services, contacts) into entities by matching
 * member names.
 */
using AutoMapper;
using AlvaNex.Entities;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.LocalData.Models;

namespace AlvaNex.Managers.Mappers.Profiles
{
    /// <summary>
    /// Bundled resource files -> entities.
    /// </summary>
    public class EntityLocalDataProfile : Profile
    {
        public EntityLocalDataProfile()
        {
            CreateMap<SortimentLocalData, SortimentEntity>();
            CreateMap<SortimentMarketLocalData, SortimentMarketEntity>();
            CreateMap<MarketLinkLocalData, SortimentMarketLinkEntity>();
            CreateMap<BleServiceLocalData, BleServiceEntity>();
            // One BLE service model maps to two entity types, a generic service and the custom
            // service, so each caller picks the destination type.
            CreateMap<BleServiceLocalData, BleBratevelCustomServiceEntity>();
            CreateMap<BleCharacteristicLocalData, BleCharacteristicEntity>();
            CreateMap<BratevelContactLocalData, BratevelContactEntity>();
        }
    }
}
