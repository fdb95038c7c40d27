/*
 * Builds one AutoMapper mapper from six profiles when constructed, and forwards both Map overloads
 * to it. If building the configuration throws one of the three caught exception types, only the
 * message goes to debug output and _mapper stays null.
 */
using System;
using AutoMapper;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Managers.Mappers.Profiles;

namespace AlvaNex.Managers.Mappers
{
    public class ServiceEntityMapper : IServiceEntityMapper
    {
        private readonly IMapper _mapper;

        public ServiceEntityMapper()
        {
            try
            {
                // All six profiles go into one configuration, so a map in one profile can resolve
                // nested members through maps declared in another.
                var config = new MapperConfiguration(cfg =>
                {
                    cfg.AddProfile<DtoLocalDataProfile>();
                    cfg.AddProfile<EntityContractProfile>();
                    cfg.AddProfile<EntityDtoProfile>();
                    cfg.AddProfile<EntityLocalDataProfile>();
                    cfg.AddProfile<ContractLocalDataProfile>();
                    cfg.AddProfile<ModelProfile>();
                });

                _mapper = config.CreateMapper();
            }
            catch (InvalidOperationException ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            catch (AutoMapperConfigurationException ame)
            {
                System.Diagnostics.Debug.WriteLine(ame.Message);
            }
            catch (AutoMapperMappingException ama)
            {
                System.Diagnostics.Debug.WriteLine(ama.Message);
            }
        }


        public TDestination Map<TSource, TDestination>(TSource value)
        {
            return _mapper.Map<TSource, TDestination>(value);
        }

        /// <summary>
        /// AutoMapper takes the source type from the runtime type of value, so callers only name
        /// the destination, for example a List of entities.
        /// </summary>
        public TDestination Map<TDestination>(object value)
        {
            return _mapper.Map<TDestination>(value);
        }
    }
}
