/*
 * Shape of a pump-replacement file, either bundled or mapped from a downloaded contract: old pump
 * types, each listing its replacement products with comment codes and connector pieces, plus the
 * catalogue of products with their own type, category and dimensions.
 */
using System.Collections.Generic;

namespace AlvaNex.LocalData.Models
{
    public class PumpReplacementRootLocalData
    {
        public List<PumpReplacementLocalData> PumpReplacements { get; set; }

        public List<BratevelProductLocalData> Products { get; set; }
    }

    public class PumpReplacementLocalData
    {
        public string Type { get; set; }

        public string Diameter { get; set; }

        public string Pressure { get; set; }

        public string Length { get; set; }

        public string Engine { get; set; }

        public List<PumpReplacementProductLocalData> PumpReplacementProducts { get; set; }
    }

    public class PumpReplacementProductLocalData
    {
        public long ProductId { get; set; }

        /// <summary>
        /// Numeric comment codes. Stored rows hold them as comma-separated text, so [3, 7] is
        /// stored as "3,7".
        /// </summary>
        public List<long> CommentCodes { get; set; }

        public List<PumpReplacementConnectorInformationLocalData> ConnectorInformation { get; set; }
    }

    public class PumpReplacementConnectorInformationLocalData
    {
        public string ConnectorCode { get; set; }

        /// <summary>
        /// Count of this connector needed for the product.
        /// </summary>
        public int NumberOfPieces { get; set; }
    }

    public class BratevelProductLocalData
    {
        public long ProductId { get; set; }

        public string Type { get; set; }

        public long Category { get; set; }

        public string Diameter { get; set; }

        public string Pressure { get; set; }

        public string Length { get; set; }

        public string Engine { get; set; }
    }
}
