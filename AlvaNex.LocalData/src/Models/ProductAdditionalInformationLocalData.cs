/*
 * Shapes of the bundled product additional information: root lists of categories, comments and
 * connectors. Each item carries an id, a neutral Name or Text, and a LocalizationLocalData with
 * one entry per language. Categories and comments are keyed by a number, connectors by a string
 * code.
 */
using System.Collections.Generic;

namespace AlvaNex.LocalData.Models
{
    public class ProductCategoryRootLocalData
    {
        public List<ProductCategoryLocalData> Categories { get; set; }
    }

    public class ProductCategoryLocalData
    {
        public long CategoryId { get; set; }

        public string Name { get; set; }

        public LocalizationLocalData L10N { get; set; }
    }

    public class ProductCommentRootLocalData
    {
        public List<ProductCommentLocalData> Comments { get; set; }
    }

    public class ProductCommentLocalData
    {
        public long CommentId { get; set; }

        public string Text { get; set; }

        public LocalizationLocalData L10N { get; set; }
    }

    public class ProductConnectorRootLocalData
    {
        public List<ProductConnectorLocalData> Connectors { get; set; }
    }

    public class ProductConnectorLocalData
    {
        /// <summary>
        /// Kept as a string, unlike the numeric ids of categories and comments.
        /// </summary>
        public string ConnectorId { get; set; }

        public long ProductNumber { get; set; }

        public string Text { get; set; }

        public LocalizationLocalData L10N { get; set; }
    }

    /// <summary>
    /// Translations per language; categories use Name, comments and connectors use Text.
    /// </summary>
    public class LocalizationLocalData
    {
        public LocalizationDetailLocalData En { get; set; }

        public LocalizationDetailLocalData De { get; set; }

        public LocalizationDetailLocalData Fr { get; set; }

        public LocalizationDetailLocalData It { get; set; }

        public LocalizationDetailLocalData Nl { get; set; }
    }

    /// <summary>
    /// One language's translation; it holds both possible fields so that one type serves all three
    /// item kinds.
    /// </summary>
    public class LocalizationDetailLocalData
    {
        public string Name { get; set; }

        public string Text { get; set; }
    }
}
