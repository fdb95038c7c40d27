/*
 * Stores product categories: saves them from data objects, deletes them all, and looks one up by
 * numeric id.
 */
using System.Collections.Generic;
using AlvaNex.DataObjects.PumpReplacement;
using AlvaNex.Entities.PumpReplacement;

namespace AlvaNex.Managers.Abstractions
{
    public interface IProductCategoryManager
    {
        ProductCategoryEntity GetCategory(long categoryId);

        void DeleteCategories();

        void SaveCategories(IEnumerable<ProductCategoryDataObject> productCategoriesDto);
    }
}
