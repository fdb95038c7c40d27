/*
 * Contract that looks up product detail for a pump-replacement product. It stores product data in
 * four groups: products, categories, comments and connectors. Each group has its own delete and
 * save pair, and each save takes data objects.
 */
using System.Collections.Generic;
using AlvaNex.DataObjects.PumpReplacement;
using AlvaNex.Entities.PumpReplacement;

namespace AlvaNex.Managers.Abstractions
{
    public interface IBratevelProductManager
    {
        BratevelProductEntity GetBratevelProductDetail(PumpReplacementProductEntity pumpReplacementProductEntity);

        void DeleteProducts();

        void SaveProducts(IEnumerable<BratevelProductDataObject> bratevelProductsDto);

        void DeleteCategories();

        void SaveCategories(IEnumerable<ProductCategoryDataObject> productCategoriesDto);

        void DeleteComments();

        void SaveComments(IEnumerable<ProductCommentDataObject> productCommentDataObjects);

        void DeleteConnectors();

        void SaveConnectors(IEnumerable<ProductConnectorDataObject> productConnectorDataObjects);
    }
}
