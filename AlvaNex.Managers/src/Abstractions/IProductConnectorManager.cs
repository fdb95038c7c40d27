/*
 * Same save, delete and list pattern as the comment manager, applied to connector adapters with
 * their per-language texts.
 */
using System.Collections.Generic;
using AlvaNex.DataObjects.PumpReplacement;
using AlvaNex.Entities.PumpReplacement;

namespace AlvaNex.Managers.Abstractions
{
    public interface IProductConnectorManager
    {
        List<ProductConnectorEntity> GetConnectors();

        void DeleteConnectors();

        void SaveConnectors(IEnumerable<ProductConnectorDataObject> productConnectorDataObjects);
    }
}
