/*
 * Stored row for one product category: its id, a neutral Text and one text column per supported
 * language.
 */
using AlvaNex.DataObjects.Base;

namespace AlvaNex.DataObjects.PumpReplacement
{
    public class ProductCategoryDataObject : DataObjectBase
    {
        public long CategoryId { get; set; }

        public string Text { get; set; }

        public string EnTextValue { get; set; }

        public string DeTextValue { get; set; }

        public string ItTextValue { get; set; }

        public string FrTextValue { get; set; }

        public string NlTextValue { get; set; }
    }
}
