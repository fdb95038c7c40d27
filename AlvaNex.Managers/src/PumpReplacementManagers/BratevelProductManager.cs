/*
 * Looks up a stored replacement product by market key and product id, maps it to an entity, then
 * fills in the language-dependent text for its category, remarks and adapters. Each text is chosen
 * by the market language code from one of five translated fields, and the neutral Text is used
 * when the code is not listed or the translation is empty. Remarks come from comma-separated
 * comment codes and adapters from JSON connector information on the replacement entry, each
 * resolved against the lists returned by the comment and connector managers. The other methods
 * forward delete and save calls to the repository and to the category, comment and connector
 * managers.
 */
using AutoMapper;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.Localization.Resources;
using AlvaNex.LocalData.Models;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Repositories.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using PR = AlvaNex.DataObjects.PumpReplacement;


namespace AlvaNex.Managers.PumpReplacementManagers
{
    /// <summary>
    /// Builds replacement-product details and keeps the local product, category, comment and
    /// connector tables.
    /// </summary>
    public class BratevelProductManager : ManagerBase, IBratevelProductManager
    {
        readonly IProductCategoryManager _productCategoryManager;
        readonly IProductCommentManager _productCommentManager;
        readonly IProductConnectorManager _productConnectorManager;
        readonly IBratevelProductRepository _bratevelProductRepository;
        readonly IMarketManager _marketManager;

        public BratevelProductManager(IServiceEntityMapper mapper,
                            IProductCategoryManager productCategoryManager,
                            IProductCommentManager productCommentManager,
                            IProductConnectorManager productConnectorManager,
                            IBratevelProductRepository bratevelProductRepository,
                            IMarketManager marketManager) : base(mapper)
        {
            _productCategoryManager = productCategoryManager;
            _productCommentManager = productCommentManager;
            _productConnectorManager = productConnectorManager;
            _bratevelProductRepository = bratevelProductRepository;
            _marketManager = marketManager;
        }

        #region Local Methods
        public BratevelProductEntity GetBratevelProductDetail(PumpReplacementProductEntity pumpReplacementProductEntity)
        {
            // Item2 of the market language is a code such as "EN". Any code not listed below falls
            // back to the neutral Text.
            string language = _marketManager.GetMarketLanguage().Item2;
            // FirstOrDefault takes the first row that matches both the market key and the product
            // id, and any other matching rows are ignored.
            PR.BratevelProductDataObject product = _bratevelProductRepository.FirstOrDefault(x => x.MarketKey == pumpReplacementProductEntity.MarketKey && x.ProductId == pumpReplacementProductEntity.ProductId);

            // With no match, null is returned before any category, comment or connector lookup
            // runs.
            if (product == null)
            {
                return null;
            }

            // Mapping has to come first because the category key is read from the mapped entity,
            // not from the data object.
            BratevelProductEntity bratevelProduct = Mapper.Map<BratevelProductEntity>(product);

            ProductCategoryEntity productCategory = _productCategoryManager.GetCategory(bratevelProduct.Category);
            if (productCategory != null)
            {
                switch(language)
                {
                    case "EN": bratevelProduct.CategoryValue = productCategory.EnTextValue; break;
                    case "FR": bratevelProduct.CategoryValue = productCategory.FrTextValue; break;
                    case "DE": bratevelProduct.CategoryValue = productCategory.DeTextValue; break;
                    case "NL": bratevelProduct.CategoryValue = productCategory.NlTextValue; break;
                    case "IT": bratevelProduct.CategoryValue = productCategory.ItTextValue; break;
                }

                // The neutral Text is also used when the translation for a listed language is
                // empty. If no category matches, CategoryValue keeps the mapped value.
                bratevelProduct.CategoryValue = string.IsNullOrEmpty(bratevelProduct.CategoryValue) ? productCategory.Text : bratevelProduct.CategoryValue;
            }


            // Remarks and adapters are filled from the replacement entry, not from the stored
            // product.
            bratevelProduct.Remarks = GetProductComments(pumpReplacementProductEntity.CommentCodes);
            // Exceptions from parsing the comment codes or the connector JSON are not caught, so
            // they leave this method and no partly filled entity is returned.
            List<AdapterInfo> adapterInfos = GetAdapterInfos(pumpReplacementProductEntity.ConnectorInformation);

            bratevelProduct.AdapterInfos = adapterInfos;

            return bratevelProduct;
        }

        /// <summary>
        /// Each delete and save method below makes exactly one call to the repository or a manager
        /// and adds no checks of its own.
        /// </summary>
        public void DeleteProducts()
        {
            _bratevelProductRepository.DeleteAll();
        }

        public void SaveProducts(IEnumerable<PR.BratevelProductDataObject> bratevelProductsDto)
        {
            _bratevelProductRepository.SaveList(bratevelProductsDto);
        }

        public void DeleteCategories()
        {
            _productCategoryManager.DeleteCategories();
        }

        public void SaveCategories(IEnumerable<PR.ProductCategoryDataObject> productCategoriesDto)
        {
            _productCategoryManager.SaveCategories(productCategoriesDto);
        }

        public void DeleteComments()
        {
            _productCommentManager.DeleteProductComments();
        }

        public void SaveComments(IEnumerable<PR.ProductCommentDataObject> productCommentDataObjects)
        {
            _productCommentManager.SaveProductComments(productCommentDataObjects);
        }

        public void DeleteConnectors()
        {
            _productConnectorManager.DeleteConnectors();
        }

        public void SaveConnectors(IEnumerable<PR.ProductConnectorDataObject> productConnectorDataObjects)
        {
            _productConnectorManager.SaveConnectors(productConnectorDataObjects);
        }

        /// <summary>
        /// The market language is read again on every call, and the comment list is fetched only
        /// when the code string is not empty.
        /// </summary>
        public string GetProductComments(string commentCodes)
        {
            string language = _marketManager.GetMarketLanguage().Item2;

            var productComments = new List<string>();

            // A null code string is treated as empty, so the result is an empty string rather than
            // an exception.
            commentCodes = commentCodes ?? string.Empty;

            // An empty string means no comments. Otherwise every comma-separated part must parse
            // as a long, or Convert.ToInt64 throws, e.g. for "12,,5" or "12, x".
            if (commentCodes.Any())
            {
                // The full comment list is fetched once and then searched linearly for each code.
                List<ProductCommentEntity> comments = _productCommentManager.GetComments();

                // Codes are looked up in the order given and reversed only at the join. A repeated
                // code adds its text again. Convert.ToInt64 accepts spaces around a number, so "1,
                // 2" parses.
                foreach (long commentCode in commentCodes.Split(',').Select(x => Convert.ToInt64(x)).ToList())
                {
                    // Codes with no matching comment are skipped silently.
                    ProductCommentEntity comment = comments.FirstOrDefault(x => x.CommentId == commentCode);

                    if (comment != null)
                    {
                        // Starting from an empty string means an unlisted language leaves
                        // textValue empty, and the check below then replaces it with Text.
                        string textValue = string.Empty;
                        switch(language)
                        {
                            case "EN": textValue = comment.EnTextValue; break;
                            case "FR": textValue = comment.FrTextValue; break;
                            case "DE": textValue = comment.DeTextValue; break;
                            case "NL": textValue = comment.NlTextValue; break;
                            case "IT": textValue = comment.ItTextValue; break;
                        }

                        if (string.IsNullOrEmpty(textValue))
                        {
                            textValue = comment.Text;
                        }

                        // If both the translated text and Text are empty, an empty entry is still
                        // added, which shows up as an empty line in the joined result.
                        productComments.Add(textValue);
                    }
                }
            }

            // Comments are joined in reverse order, each separated by a comma and a line break.
            // For example, codes "1,2" with texts A and B give "B," then a new line, then "A".
            return string.Join("," + Environment.NewLine, productComments.Reverse<string>());
        }

        /// <summary>
        /// The language-specific connector text becomes the adapter Code. ItemNumber comes from the
        /// matched connector and NumberOfPieces comes from the JSON entry.
        /// </summary>
        private List<AdapterInfo> GetAdapterInfos(string connectionInformation)
        {
            string language = _marketManager.GetMarketLanguage().Item2;

            List<AdapterInfo> adapterinfos = new List<AdapterInfo>();

            // The connector info must be JSON text. A null string throws, and the literal "null"
            // gives null, which fails at Any().
            List<PumpReplacementConnectorInformationLocalData> connectorInformations = JsonConvert.DeserializeObject<List<PumpReplacementConnectorInformationLocalData>>(connectionInformation);

            // An empty JSON array skips the connector lookup and returns an empty list.
            if (connectorInformations.Any())
            {
                // The connector list is fetched once per call and searched for each JSON entry.
                List<ProductConnectorEntity> productConnectors = _productConnectorManager.GetConnectors();

                foreach (PumpReplacementConnectorInformationLocalData productConnector in connectorInformations)
                {
                    // Connectors are matched by code; unknown codes add no adapter row. Duplicate
                    // codes add one row each.
                    ProductConnectorEntity productConnectorEntity = productConnectors.FirstOrDefault(x => x.ConnectorId == productConnector.ConnectorCode);

                    if (productConnectorEntity != null)
                    {
                        string presentationText = string.Empty;
                        switch(language)
                        {
                            case "EN": presentationText = productConnectorEntity.EnTextValue; break;
                            case "FR": presentationText = productConnectorEntity.FrTextValue; break;
                            case "DE": presentationText = productConnectorEntity.DeTextValue; break;
                            case "NL": presentationText = productConnectorEntity.NlTextValue; break;
                            case "IT": presentationText = productConnectorEntity.ItTextValue; break;
                        }

                        if (string.IsNullOrEmpty(presentationText))
                        {
                            presentationText = productConnectorEntity.Text;
                        }

                        // For example, with language FR, a JSON entry with connector code 4 and
                        // two pieces that matches a connector whose French text is empty gives one
                        // row: Code is that connector's Text, ItemNumber is its product number and
                        // NumberOfPieces is 2.
                        adapterinfos.Add(new AdapterInfo()
                        {
                            Code = presentationText,
                            ItemNumber = productConnectorEntity.ProductNumber,
                            NumberOfPieces = productConnector.NumberOfPieces
                        });
                    }
                }
            }

            // Rows keep the JSON order; unlike the remarks, they are not reversed.
            return adapterinfos;
        }
        #endregion
    }
}
