/*
 * Marker interfaces, one per stored type, that add no members to IRepository. They let each
 * table's repository be requested by its own interface type instead of the generic one.
 */
using AlvaNex.DataObjects.PumpReplacement;

namespace AlvaNex.Repositories.Abstractions
{
    /// <summary>
    /// All members come from IRepository; an implementation only has to supply the data object
    /// type.
    /// </summary>
    public interface ISortimentRepository : IRepository<SortimentDataObject> { }

    public interface IMasterPumpReplacementRepository : IRepository<MasterPumpReplacementDataObject> { }

    public interface IPumpReplacementRepository : IRepository<PumpReplacementDataObject> { }

    public interface IPumpReplacementProductRepository : IRepository<PumpReplacementProductDataObject> { }

    public interface IBratevelProductRepository : IRepository<BratevelProductDataObject> { }

    public interface IProductCategoryRepository : IRepository<ProductCategoryDataObject> { }

    public interface IProductCommentRepository : IRepository<ProductCommentDataObject> { }

    public interface IProductConnectorRepository : IRepository<ProductConnectorDataObject> { }
}
