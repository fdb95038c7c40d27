/*
 * Wraps the product category repository: it looks up a single category by id and maps it to an
 * entity, and it exposes bulk delete and bulk save as separate calls. Saving never clears the
 * table, so replacing the set needs DeleteCategories first.
 */
using AlvaNex.DataContracts.Response;
using System.Linq;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Repositories.Abstractions;
using System.Collections.Generic;
using AlvaNex.DataObjects.PumpReplacement;

namespace AlvaNex.Managers.PumpReplacementManagers
{
    public class ProductCategoryManager : ManagerBase, IProductCategoryManager
    {
        private readonly IProductCategoryRepository _productCategoryRepository;

        public ProductCategoryManager(
            IServiceEntityMapper mapper,
            IProductCategoryRepository productCategoryRepository) : base(mapper)
        {
            _productCategoryRepository = productCategoryRepository;
        }

        /// <summary>
        /// Returns the mapped first row whose CategoryId matches; when none matches, the
        /// repository's default result goes to the mapper unchanged.
        /// </summary>
        public ProductCategoryEntity GetCategory(long categoryId)
        {
            var category = _productCategoryRepository.FirstOrDefault(x => x.CategoryId == categoryId);
            return Mapper.Map<ProductCategoryEntity>(category);
        }

        public void DeleteCategories()
        {
            _productCategoryRepository.DeleteAll();
        }

        /// <summary>
        /// Passes the data objects straight to the repository without mapping them to entities.
        /// </summary>
        public void SaveCategories(IEnumerable<ProductCategoryDataObject> productCategoriesDto)
        {
            _productCategoryRepository.SaveList(productCategoriesDto);
        }
    }
}
