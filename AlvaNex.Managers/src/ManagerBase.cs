/*
 * Base for managers: stores the service entity mapper and, through the second constructor only,
 * the connectivity service; Connectivity stays null otherwise.
 */
using AlvaNex.Managers.Abstractions;
using Plugin.Connectivity.Abstractions;

namespace AlvaNex.Managers
{
    public class ManagerBase
    {
        protected readonly IConnectivity Connectivity;
        protected readonly IServiceEntityMapper Mapper;

        protected ManagerBase(IServiceEntityMapper mapper)
        {
            Mapper = mapper;
        }

        protected ManagerBase(IConnectivity connectivity,
            IServiceEntityMapper mapper)
        {
            Connectivity = connectivity;
            Mapper = mapper;
        }
    }
}
