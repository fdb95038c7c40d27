using AutoMapper;
using AlvaNex.DataObjects.PumpReplacement;
using AlvaNex.Entities.PumpReplacement;

namespace AlvaNex.Managers.Mappers.Profiles
{
    /// <summary>
    /// Stored rows -> entities. The product's texts, remarks, adapters and links are filled in
    /// later by BratevelProductManager and the detail page.
    /// </summary>
    public class EntityDtoProfile : Profile
    {
        public EntityDtoProfile()
        {
            CreateMap<MasterPumpReplacementDataObject, MasterPumpReplacementEntity>();
            CreateMap<PumpReplacementDataObject, PumpReplacementEntity>();
            CreateMap<PumpReplacementProductDataObject, PumpReplacementProductEntity>();
            CreateMap<BratevelProductDataObject, BratevelProductEntity>();
            CreateMap<ProductCategoryDataObject, ProductCategoryEntity>();
            CreateMap<ProductCommentDataObject, ProductCommentEntity>();
            CreateMap<ProductConnectorDataObject, ProductConnectorEntity>();
        }
    }
}
