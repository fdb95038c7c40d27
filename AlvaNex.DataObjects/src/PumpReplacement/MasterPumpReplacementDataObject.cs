/*
 * Stored row for one old pump. Each measurement has its own unit column, and comment codes are
 * kept as a single string.
 */
using AlvaNex.DataObjects.Base;

namespace AlvaNex.DataObjects.PumpReplacement
{
    public class MasterPumpReplacementDataObject : DataObjectBase
    {
        public string Type { get; set; }

        public string Diameter { get; set; }

        /// <summary>
        /// The unit is kept apart from Diameter, so the value string holds no unit text.
        /// </summary>
        public string DiameterUnit { get; set; }

        public string Length { get; set; }

        public string LengthUnit { get; set; }

        public string Pressure { get; set; }

        public string PressureUnit { get; set; }

        public string Engine { get; set; }

        public string ArticleNumber { get; set; }

        /// <summary>
        /// A string, not a list, so several codes share one column.
        /// </summary>
        public string CommentCodes { get; set; }
    }
}
