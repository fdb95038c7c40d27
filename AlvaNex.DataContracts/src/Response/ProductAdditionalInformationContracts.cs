/*
 * Shapes of product categories, comments and connectors: each has an id, its text and an L10N
 * block of translations per language.
 */
namespace AlvaNex.DataContracts.Response
{
    public class ProductCategoryContract
    {
        public long CategoryId { get; set; }
        public string Name { get; set; }
        public LocalizationContract L10N { get; set; }
    }

    public class ProductCommentContract
    {
        public long CommentId { get; set; }
        public string Text { get; set; }
        public LocalizationContract L10N { get; set; }
    }

    public class ProductConnectorContract
    {
        public string ConnectorId { get; set; }
        /// <summary>
        /// The connector has a string id and also a numeric product number.
        /// </summary>
        public long ProductNumber { get; set; }
        public string Text { get; set; }
        public LocalizationContract L10N { get; set; }
    }

    /// <summary>
    /// Translations per language; categories use Name, comments and connectors use Text.
    /// </summary>
    public class LocalizationContract
    {
        /// <summary>
        /// There is one property for each of five languages, and a language not listed here has no
        /// translation. Any of these properties may be null.
        /// </summary>
        public LocalizationDetailContract En { get; set; }
        public LocalizationDetailContract De { get; set; }
        public LocalizationDetailContract Fr { get; set; }
        public LocalizationDetailContract It { get; set; }
        public LocalizationDetailContract Nl { get; set; }
    }

    public class LocalizationDetailContract
    {
        /// <summary>
        /// Name and Text stay null unless they are set, so a detail may carry only one of them.
        /// </summary>
        public string Name { get; set; }
        public string Text { get; set; }
    }
}
