/*
 * Concrete repositories, one per stored type. Each one only passes the shared connection on to
 * RepositoryBase, which creates its table at construction. All query and save behaviour therefore
 * lives in the base class. To add a table, add a data object, an interface in
 * IPumpReplacementRepositories and a class here of the same form.
 */
using AlvaNex.DataObjects.PumpReplacement;
using AlvaNex.Repositories.Abstractions;

namespace AlvaNex.Repositories
{
    public class SortimentRepository : RepositoryBase<SortimentDataObject>, ISortimentRepository
    {
        /// <summary>
        /// Constructing the repository runs CreateTable for its type, so the table exists before
        /// any query.
        /// </summary>
        public SortimentRepository(IDatabaseConnection database) : base(database) { }
    }

    public class MasterPumpReplacementRepository : RepositoryBase<MasterPumpReplacementDataObject>, IMasterPumpReplacementRepository
    {
        public MasterPumpReplacementRepository(IDatabaseConnection database) : base(database) { }
    }

    public class PumpReplacementRepository : RepositoryBase<PumpReplacementDataObject>, IPumpReplacementRepository
    {
        public PumpReplacementRepository(IDatabaseConnection database) : base(database) { }
    }

    public class PumpReplacementProductRepository : RepositoryBase<PumpReplacementProductDataObject>, IPumpReplacementProductRepository
    {
        public PumpReplacementProductRepository(IDatabaseConnection database) : base(database) { }
    }

    public class BratevelProductRepository : RepositoryBase<BratevelProductDataObject>, IBratevelProductRepository
    {
        public BratevelProductRepository(IDatabaseConnection database) : base(database) { }
    }

    public class ProductCategoryRepository : RepositoryBase<ProductCategoryDataObject>, IProductCategoryRepository
    {
        public ProductCategoryRepository(IDatabaseConnection database) : base(database) { }
    }

    public class ProductCommentRepository : RepositoryBase<ProductCommentDataObject>, IProductCommentRepository
    {
        public ProductCommentRepository(IDatabaseConnection database) : base(database) { }
    }

    public class ProductConnectorRepository : RepositoryBase<ProductConnectorDataObject>, IProductConnectorRepository
    {
        /// <summary>
        /// Same pattern as the others: no behaviour beyond the base constructor.
        /// </summary>
        public ProductConnectorRepository(IDatabaseConnection database) : base(database) { }
    }
}
