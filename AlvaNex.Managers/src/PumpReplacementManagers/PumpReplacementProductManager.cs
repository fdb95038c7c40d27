/*
 * Finds replacement products for the current market, either one product by pump type and product
 * id, or all products of a pump type, and maps the repository records to entities. The market key
 * is read from Item1 of the market manager's tuple on each call. Its base constructor receives
 * only the mapper, with no connectivity.
 */
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Repositories.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace AlvaNex.Managers.PumpReplacementManagers
{
    public class PumpReplacementProductManager : ManagerBase, IPumpReplacementProductManager
    {
        private readonly IPumpReplacementProductRepository _pumpReplacementProductRepository;
        private readonly IMarketManager _marketManager;

        public PumpReplacementProductManager(IServiceEntityMapper mapper, IPumpReplacementProductRepository pumpReplacementProductRepository,
            IMarketManager marketManager) : base(mapper)
        {
            _pumpReplacementProductRepository = pumpReplacementProductRepository;
            _marketManager = marketManager;
        }

        public PumpReplacementProductEntity GetRelatedProduct(string type, long productId)
        {
            var marketKey = _marketManager.GetMarketLanguage().Item1;

            // All three conditions must hold. The result is null when no product of that type and
            // id exists in the market.
            var databaseResult= _pumpReplacementProductRepository.FirstOrDefault(x=>x.MarketKey==marketKey && x.Type==type && x.ProductId==productId);

            return Mapper.Map<PumpReplacementProductEntity>(databaseResult);
        }

        public List<PumpReplacementProductEntity> GetRelatedProducts(string pumpType)
        {
            var marketKey = _marketManager.GetMarketLanguage().Item1;
            // Filters by market and pump type only, so every product id of that type is returned.
            var databaseResult = _pumpReplacementProductRepository.Where(x => x.MarketKey == marketKey && x.Type == pumpType);
            return Mapper.Map<List<PumpReplacementProductEntity>>(databaseResult);
        }
    }
}
