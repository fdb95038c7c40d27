/*
 * Wraps the product connector repository with reads of all connectors or one by its string id,
 * each mapped to entities, plus bulk delete and bulk save. Saving does not clear existing rows, so
 * a full replacement is DeleteConnectors followed by SaveConnectors.
 */
using AlvaNex.DataContracts.Response;
using System.Collections.Generic;
using System.Linq;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Repositories.Abstractions;
using AlvaNex.DataObjects.PumpReplacement;

namespace AlvaNex.Managers.PumpReplacementManagers
{
    public class ProductConnectorManager : ManagerBase, IProductConnectorManager
    {
        private readonly IProductConnectorRepository _productConnectorRepository;

        public ProductConnectorManager(
            IServiceEntityMapper mapper,
            IProductConnectorRepository productConnectorRepository) : base(mapper)
        {
            _productConnectorRepository = productConnectorRepository;
        }

        public List<ProductConnectorEntity> GetConnectors()
        {
            var connectors = _productConnectorRepository.GetAll();
            return Mapper.Map<List<ProductConnectorEntity>>(connectors);
        }

        /// <summary>
        /// Connector ids are strings, compared with == against the given id; the first match is
        /// mapped, and with no match the repository's default result goes to the mapper.
        /// </summary>
        public ProductConnectorEntity GetConnector(string connectorId)
        {
            var connector = _productConnectorRepository.FirstOrDefault(x => x.ConnectorId == connectorId);
            return Mapper.Map<ProductConnectorEntity>(connector);
        }

        public void DeleteConnectors()
        {
            _productConnectorRepository.DeleteAll();
        }

        /// <summary>
        /// Saves the given data objects as they are through the repository, appending to whatever
        /// is already stored.
        /// </summary>
        public void SaveConnectors(IEnumerable<ProductConnectorDataObject> productConnectorDataObjects)
        {
            _productConnectorRepository.SaveList(productConnectorDataObjects);
        }
    }
}
