/*
 * Plain property bags for a pump-replacement exchange document. The root holds five lists, and
 * each replacement lists the products that can take its place. Each of those products is given by
 * ProductId, with its comment codes and connector needs. Measurements are kept as strings, so they
 * are carried as given rather than parsed as numbers.
 */
using System.Collections.Generic;

namespace AlvaNex.DataContracts.Response
{
    /// <summary>
    /// Remote exchange_{market}.json: same shape as the bundled pumpreplacement_{market}.json plus
    /// the categories, comments and connectors.
    /// </summary>
    public class PumpReplacementRootContract
    {
        public List<PumpReplacementContract> PumpReplacements { get; set; }
        public List<BratevelProductContract> Products { get; set; }
        public List<ProductCategoryContract> Categories { get; set; }
        public List<ProductCommentContract> Comments { get; set; }
        public List<ProductConnectorContract> Connectors { get; set; }
    }

    public class PumpReplacementContract
    {
        public string Type { get; set; }
        public string Diameter { get; set; }
        public string Pressure { get; set; }
        public string Length { get; set; }
        public string Engine { get; set; }
        /// <summary>
        /// Each entry refers to a product by id instead of embedding it, so product details live
        /// once in Products.
        /// </summary>
        public List<PumpReplacementProductContract> PumpReplacementProducts { get; set; }
    }

    public class PumpReplacementProductContract
    {
        public long ProductId { get; set; }
        /// <summary>
        /// Numeric codes here; the stored PumpReplacementProductDataObject holds the same codes as
        /// one comma-joined string.
        /// </summary>
        public List<long> CommentCodes { get; set; }
        public List<PumpReplacementConnectorInformationContract> ConnectorInformation { get; set; }
    }

    public class PumpReplacementConnectorInformationContract
    {
        public string ConnectorCode { get; set; }
        /// <summary>
        /// Count of the connector named by ConnectorCode.
        /// </summary>
        public int NumberOfPieces { get; set; }
    }

    public class BratevelProductContract
    {
        public long ProductId { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// A numeric category id, unlike the string-typed measurements around it.
        /// </summary>
        public long Category { get; set; }
        public string Diameter { get; set; }
        public string Pressure { get; set; }
        public string Length { get; set; }
        public string Engine { get; set; }
    }
}
