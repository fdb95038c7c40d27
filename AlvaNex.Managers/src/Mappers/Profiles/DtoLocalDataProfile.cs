using AutoMapper;
using AlvaNex.DataObjects.PumpReplacement;
using AlvaNex.LocalData.Models;

namespace AlvaNex.Managers.Mappers.Profiles
{
    /// <summary>
    /// Bundled or downloaded pump-replacement data -> rows to store. MarketKey, the parent Type and
    /// the comment/connector columns (joined or JSON text) are filled in by
    /// MasterPumpReplacementManager.
    /// </summary>
    public class DtoLocalDataProfile : Profile
    {
        public DtoLocalDataProfile()
        {
            CreateMap<PumpReplacementLocalData, PumpReplacementDataObject>();
            CreateMap<PumpReplacementProductLocalData, PumpReplacementProductDataObject>()
                .ForMember(d => d.CommentCodes, o => o.Ignore())
                .ForMember(d => d.ConnectorInformation, o => o.Ignore());
            CreateMap<BratevelProductLocalData, BratevelProductDataObject>();
        }
    }
}
