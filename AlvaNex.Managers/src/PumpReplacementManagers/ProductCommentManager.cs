/*
 * Wraps the product comment repository with read access to all comments or one by id, each mapped
 * to entities, plus bulk delete and bulk save. The two write calls are independent, so a caller
 * must delete first if the new list should replace the stored one.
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
    public class ProductCommentManager : ManagerBase, IProductCommentManager
    {
        private readonly IProductCommentRepository _productCommentRepository;

        public ProductCommentManager(
            IServiceEntityMapper mapper,
            IProductCommentRepository productCommentRepository) : base(mapper)
        {
            _productCommentRepository = productCommentRepository;
        }

        public List<ProductCommentEntity> GetComments()
        {
            var comments = _productCommentRepository.GetAll();
            return Mapper.Map<List<ProductCommentEntity>>(comments);
        }

        /// <summary>
        /// Returns the mapped first row whose CommentId matches; when none matches, the
        /// repository's default result goes to the mapper.
        /// </summary>
        public ProductCommentEntity GetComment(long commentId)
        {
            var comment = _productCommentRepository.FirstOrDefault(x => x.CommentId == commentId);
            return Mapper.Map<ProductCommentEntity>(comment);
        }

        public void DeleteProductComments()
        {
            _productCommentRepository.DeleteAll();
        }

        /// <summary>
        /// Forwards the data objects unchanged; no delete is issued here.
        /// </summary>
        public void SaveProductComments(IEnumerable<ProductCommentDataObject> productComments)
        {
            _productCommentRepository.SaveList(productComments);
        }
    }
}
