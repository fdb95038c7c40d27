using System.Collections.Generic;

namespace AlvaNex.Entities.PumpReplacement
{
    /// <summary>
    /// Product detail as shown to the user; the texts and links are filled in by the managers and
    /// the detail page.
    /// </summary>
    public class BratevelProductEntity
    {
        public long ProductId { get; set; }
        public string Type { get; set; }
        public long Category { get; set; }
        public string CategoryValue { get; set; }
        public string Diameter { get; set; }
        public string Pressure { get; set; }
        public string Length { get; set; }
        public string Engine { get; set; }
        public string Remarks { get; set; }
        public List<AdapterInfo> AdapterInfos { get; set; }
        public string DataSheetLink { get; set; }
        public string OperatingInstructionsLink { get; set; }
        public string OtherInformationLink { get; set; }
    }
}
