/*
 * Contract that lists the available custom BLE service entities and gives a single service id
 * string.
 */
using System.Collections.Generic;
using AlvaNex.Entities;

namespace AlvaNex.Managers.Abstractions
{
    public interface IBleBratevelCustomServiceManager
    {
        IEnumerable<BleBratevelCustomServiceEntity> GetAvailableServices();
        string GetServiceId();
    }
}
