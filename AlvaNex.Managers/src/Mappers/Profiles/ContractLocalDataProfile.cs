/*
 * AutoMapper maps each downloaded contract type onto the local-data type of the same shape by
 * member name, so a downloaded market file takes the form of the bundled one. Nested lists map
 * through the pairs registered below.
 */
using AutoMapper;
using AlvaNex.DataContracts.Response;
using AlvaNex.LocalData.Models;

namespace AlvaNex.Managers.Mappers.Profiles
{
    /// <summary>
    /// A downloaded exchange file -> the shape of the bundled pump-replacement file.
    /// </summary>
    public class ContractLocalDataProfile : Profile
    {
        public ContractLocalDataProfile()
        {
            CreateMap<PumpReplacementRootContract, PumpReplacementRootLocalData>();
            CreateMap<PumpReplacementContract, PumpReplacementLocalData>();
            CreateMap<PumpReplacementProductContract, PumpReplacementProductLocalData>();
            CreateMap<PumpReplacementConnectorInformationContract, PumpReplacementConnectorInformationLocalData>();
            CreateMap<BratevelProductContract, BratevelProductLocalData>();
        }
    }
}
