/*
 * Stores product comments from data objects and returns them all as entities;
 * DeleteProductComments clears the stored set.
 */
using System.Collections.Generic;
using AlvaNex.DataObjects.PumpReplacement;
using AlvaNex.Entities.PumpReplacement;

namespace AlvaNex.Managers.Abstractions
{
    public interface IProductCommentManager
    {
        List<ProductCommentEntity> GetComments();

        void DeleteProductComments();

        void SaveProductComments(IEnumerable<ProductCommentDataObject> productComments);
    }
}
