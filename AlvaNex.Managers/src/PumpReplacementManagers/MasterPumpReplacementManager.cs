/*
 * Loads pump-replacement reference data into local repositories, either from embedded resource
 * files or from contract objects passed in by the caller. Master data comes from a pipe-delimited
 * CSV resource, and each line becomes one record. Market data comes from a JSON resource chosen by
 * market key, or from a mapped contract. Both routes go through the same private helpers, which
 * tag every row with the market key before saving. Categories, comments and connectors each have a
 * resource-based and a contract-based loader that build the same objects, turn missing localized
 * text into empty strings, and delete the old set before saving the new one.
 */
using AlvaNex.DataContracts.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Repositories.Abstractions;
using AlvaNex.DataObjects.PumpReplacement;
using Newtonsoft.Json;
using AlvaNex.LocalData.Models;

namespace AlvaNex.Managers.PumpReplacementManagers
{
    /// <summary>
    /// Holds no state besides its injected collaborators, so each Populate call works only from its
    /// input and the resources it reads.
    /// </summary>
    public class MasterPumpReplacementManager : ManagerBase, IMasterPumpReplacementManager
    {
        private readonly IAssemblyResourceManager _fileManager;
        private readonly IMasterPumpReplacementRepository _masterPumpReplacementRepository;
        private readonly IPumpReplacementRepository _pumpReplacementRepository;
        private readonly IPumpReplacementProductRepository _pumpReplacementProductRepository;
        private readonly IBratevelProductManager _bratevelProductManager;

        public MasterPumpReplacementManager(
            IServiceEntityMapper mapper,
            IAssemblyResourceManager fileManager,
            IMasterPumpReplacementRepository masterPumpReplacementRepository,
            IPumpReplacementRepository pumpReplacementRepository,
            IPumpReplacementProductRepository pumpReplacementProductRepository,
            IBratevelProductManager bratevelProductManager) : base(mapper)
        {
            _fileManager = fileManager;
            _masterPumpReplacementRepository = masterPumpReplacementRepository;
            _pumpReplacementRepository = pumpReplacementRepository;
            _pumpReplacementProductRepository = pumpReplacementProductRepository;
            _bratevelProductManager = bratevelProductManager;
        }

        /// <summary>
        /// Reads every master row from the repository and maps the whole list to entities in one
        /// call, with no filtering or ordering.
        /// </summary>
        public List<MasterPumpReplacementEntity> GetList()
        {
            var list = _masterPumpReplacementRepository.GetAll();

            return Mapper.Map<List<MasterPumpReplacementEntity>>(list);
        }

        /// <summary>
        /// Rebuilds the master table from the embedded CSV; no header line is skipped, so every
        /// non-empty line is treated as data.
        /// </summary>
        public void PopulateMasterPumpReplacementData()
        {
            var rawData = "AlvaNex.LocalData.Files.MasterData.csv";
            // Lines are split only on "\r\n", and RemoveEmptyEntries drops blank lines, including
            // a trailing one at the end of the file.
            var recordList = _fileManager.GetResourceAsString(rawData).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            var masterPumpReplacementList = new List<MasterPumpReplacementDataObject>();

            foreach (var record in recordList)
            {
                // Each record must have at least ten pipe-separated fields (indexes 0 to 9), or
                // the list indexer throws. Columns are not in property order: for
                // "A|B|C|D|E|F|G|H|I|J", Type=A, Pressure=B, Engine=C, Diameter=D, Length=E,
                // ArticleNumber=F, CommentCodes=G, PressureUnit=H, DiameterUnit=I, LengthUnit=J.
                // Values are stored untrimmed, as strings.
                var element = record.Split('|').ToList();
                var masterPumpReplacement = new MasterPumpReplacementDataObject();
                masterPumpReplacement.Type = element[0];
                masterPumpReplacement.Diameter = element[3];
                masterPumpReplacement.DiameterUnit = element[8];
                masterPumpReplacement.Length = element[4];
                masterPumpReplacement.LengthUnit = element[9];
                masterPumpReplacement.Pressure = element[1];
                masterPumpReplacement.PressureUnit = element[7];
                masterPumpReplacement.Engine = element[2];
                masterPumpReplacement.ArticleNumber = element[5];
                masterPumpReplacement.CommentCodes = element[6];

                masterPumpReplacementList.Add(masterPumpReplacement);
            }

            // Deleting only after the whole file has parsed means a malformed line throws before
            // anything is removed, leaving the old master data in place.
            _masterPumpReplacementRepository.DeleteAll();
            _masterPumpReplacementRepository.SaveList(masterPumpReplacementList);
        }

        /// <summary>
        /// Loads the market's JSON resource and stores its pump replacements and products under
        /// that market key, without deleting existing rows first.
        /// </summary>
        public void PopulatePumpReplacementFile(string marketKey)
        {
            // The CH file is the fallback: any key not listed below, including lowercase such as
            // "de", reads the CH resource, yet the records are still stamped with the key as
            // passed, so "FR" stores CH data under "FR".
            var rawData = "AlvaNex.LocalData.Files.pumpreplacement_ch.json";
            switch(marketKey)
            {
                case "CH":
                    rawData = "AlvaNex.LocalData.Files.pumpreplacement_ch.json";
                    break;
                case "DE":
                    rawData = "AlvaNex.LocalData.Files.pumpreplacement_de.json";
                    break;
                case "IT":
                    rawData = "AlvaNex.LocalData.Files.pumpreplacement_it.json";
                    break;
                case "NL":
                    rawData = "AlvaNex.LocalData.Files.pumpreplacement_nl.json";
                    break;
                case "EU":
                    rawData = "AlvaNex.LocalData.Files.pumpreplacement_eu.json";
                    break;
                case "AT":
                    rawData = "AlvaNex.LocalData.Files.pumpreplacement_at.json";
                    break;
            }
            var json = _fileManager.GetResourceAsString(rawData);
            var pumpReplacementRootLocalData = JsonConvert.DeserializeObject<PumpReplacementRootLocalData>(json);
            // Pump replacements and their products are saved before the product catalogue. A null
            // root from deserialization would throw here.
            PopulatePumpReplacements(marketKey, pumpReplacementRootLocalData.PumpReplacements);
            PopulateBratevelProducts(marketKey, pumpReplacementRootLocalData.Products);
        }

        /// <summary>
        /// Same save path as the file-based loader, but the data comes from a contract mapped into
        /// the local-data shape first.
        /// </summary>
        public void PopulatePumpReplacement(string marketKey, PumpReplacementRootContract pumpReplacementRootContract)
        {
            var pumpReplacementRootLocalData = Mapper.Map<PumpReplacementRootLocalData>(pumpReplacementRootContract);
            PopulatePumpReplacements(marketKey, pumpReplacementRootLocalData.PumpReplacements);
            PopulateBratevelProducts(marketKey, pumpReplacementRootLocalData.Products);
        }

        /// <summary>
        /// Runs the three resource loaders one after another; each replaces only its own set, so a
        /// failure in a later step leaves the earlier ones already saved.
        /// </summary>
        public void PopulatePumpAdditionalInformation()
        {
            PopulateCategories();
            PopulateComments();
            PopulateConnectors();
        }

        /// <summary>
        /// No market key is passed to any of the three deletes, so they are not limited to one
        /// market. This is the only place here that clears what PopulatePumpReplacements and
        /// PopulateBratevelProducts append.
        /// </summary>
        public void DeleteAllPumpReplacement()
        {
            _pumpReplacementRepository.DeleteAll();
            _pumpReplacementProductRepository.DeleteAll();
            _bratevelProductManager.DeleteProducts();
        }

        /// <summary>
        /// Flattens the nested structure into two lists: one row per pump replacement and one row
        /// per nested product. Each product carries its parent's Type and the market key, since it
        /// is saved separately from its parent. Both lists are built in memory first, then saved in
        /// a fixed order, parents before products.
        /// </summary>
        private void PopulatePumpReplacements(string marketKey, List<PumpReplacementLocalData> pumpReplacements)
        {
            var pumpReplacementList = new List<PumpReplacementDataObject>();
            var pumpReplacementProductList = new List<PumpReplacementProductDataObject>();

            foreach (var pumpReplacementLocalData in pumpReplacements)
            {
                var pumpReplacement = Mapper.Map<PumpReplacementDataObject>(pumpReplacementLocalData);

                foreach (var pumpReplacementProductLocalData in pumpReplacementLocalData.PumpReplacementProducts)
                {
                    var pumpReplacementProduct = Mapper.Map<PumpReplacementProductDataObject>(pumpReplacementProductLocalData);

                    // Connector information is stored as a JSON string; a null value is written as
                    // the text "null".
                    pumpReplacementProduct.ConnectorInformation = JsonConvert.SerializeObject(pumpReplacementProductLocalData.ConnectorInformation);
                    // Comment codes are flattened to a comma-separated string, so [3, 7] becomes
                    // "3,7" and an empty list becomes "". A null list makes string.Join throw.
                    pumpReplacementProduct.CommentCodes = string.Join(",", pumpReplacementProductLocalData.CommentCodes);
                    pumpReplacementProduct.MarketKey = marketKey;
                    pumpReplacementProduct.Type = pumpReplacementLocalData.Type;
                    pumpReplacementProductList.Add(pumpReplacementProduct);
                }

                pumpReplacement.MarketKey = marketKey;
                pumpReplacementList.Add(pumpReplacement);
            }

            _pumpReplacementRepository.SaveList(pumpReplacementList);
            _pumpReplacementProductRepository.SaveList(pumpReplacementProductList);
        }

        /// <summary>
        /// Maps the product list in one call, then tags each product with the market key before
        /// handing the list to the product manager to save.
        /// </summary>
        private void PopulateBratevelProducts(string marketKey, List<BratevelProductLocalData> products)
        {
            var productList = Mapper.Map<List<BratevelProductDataObject>>(products);
            foreach (var product in productList)
            {
                product.MarketKey = marketKey;
            }
            _bratevelProductManager.SaveProducts(productList);
        }

        /// <summary>
        /// Reads the category resource and replaces the whole category set.
        /// </summary>
        private void PopulateCategories()
        {
            var rawData = "AlvaNex.LocalData.Files.categories.json";
            var json = _fileManager.GetResourceAsString(rawData);
            var productCategoriesRootLocal = JsonConvert.DeserializeObject<ProductCategoryRootLocalData>(json);

            // Text comes from Name. Each localized value falls back to an empty string when the
            // L10N block, the language entry or the name is missing, so for a category with only
            // an English entry, the De, It, Fr and Nl values are all "".
            var productCategoryList = productCategoriesRootLocal.Categories.Select(productCategory => new ProductCategoryDataObject
            {
                CategoryId = productCategory.CategoryId,
                Text = productCategory.Name ?? string.Empty,
                EnTextValue = productCategory.L10N?.En?.Name ?? string.Empty,
                DeTextValue = productCategory.L10N?.De?.Name ?? string.Empty,
                ItTextValue = productCategory.L10N?.It?.Name ?? string.Empty,
                FrTextValue = productCategory.L10N?.Fr?.Name ?? string.Empty,
                NlTextValue = productCategory.L10N?.Nl?.Name ?? string.Empty
            }).ToList();

            // The full list is built before the delete, so a bad entry fails before any existing
            // category is removed.
            _bratevelProductManager.DeleteCategories();
            _bratevelProductManager.SaveCategories(productCategoryList);
        }

        /// <summary>
        /// Contract-based counterpart of the resource loader, with identical field mapping and the
        /// same delete-then-save replacement.
        /// </summary>
        public void PopulateCategories(List<ProductCategoryContract> categories)
        {
            var productCategoryDto = new List<ProductCategoryDataObject>();

            foreach (var category in categories)
            {
                var productCategory = new ProductCategoryDataObject
                {
                    CategoryId = category.CategoryId,
                    Text = category.Name ?? string.Empty,
                    EnTextValue = category.L10N?.En?.Name ?? string.Empty,
                    DeTextValue = category.L10N?.De?.Name ?? string.Empty,
                    ItTextValue = category.L10N?.It?.Name ?? string.Empty,
                    FrTextValue = category.L10N?.Fr?.Name ?? string.Empty,
                    NlTextValue = category.L10N?.Nl?.Name ?? string.Empty,
                };

                productCategoryDto.Add(productCategory);
            }

            _bratevelProductManager.DeleteCategories();
            _bratevelProductManager.SaveCategories(productCategoryDto);
        }

        /// <summary>
        /// Same pattern as categories, but comment text is read from Text rather than Name.
        /// </summary>
        private void PopulateComments()
        {
            var rawData = "AlvaNex.LocalData.Files.comments.json";
            var json = _fileManager.GetResourceAsString(rawData);
            var productCommentsRootLocal = JsonConvert.DeserializeObject<ProductCommentRootLocalData>(json);

            var productCommentDto = new List<ProductCommentDataObject>();

            foreach (var comment in productCommentsRootLocal.Comments)
            {
                var dataObject = new ProductCommentDataObject();
                dataObject.CommentId = comment.CommentId;
                dataObject.Text = comment.Text ?? string.Empty;
                dataObject.EnTextValue = comment.L10N?.En?.Text ?? string.Empty;
                dataObject.DeTextValue = comment.L10N?.De?.Text ?? string.Empty;
                dataObject.ItTextValue = comment.L10N?.It?.Text ?? string.Empty;
                dataObject.FrTextValue = comment.L10N?.Fr?.Text ?? string.Empty;
                dataObject.NlTextValue = comment.L10N?.Nl?.Text ?? string.Empty;
                productCommentDto.Add(dataObject);
            }

            // Delete runs only after every comment has been converted, so a conversion failure
            // keeps the old comments.
            _bratevelProductManager.DeleteComments();
            _bratevelProductManager.SaveComments(productCommentDto);
        }

        /// <summary>
        /// Builds comment objects from contracts with the same empty-string fallbacks, then
        /// replaces the stored set.
        /// </summary>
        public void PopulateComments(List<ProductCommentContract> comments)
        {
            var productCommentDto = new List<ProductCommentDataObject>();
            foreach (var comment in comments)
            {
                var productComment = new ProductCommentDataObject
                {
                    CommentId = comment.CommentId,
                    Text = comment.Text ?? string.Empty,
                    EnTextValue = comment.L10N?.En?.Text ?? string.Empty,
                    DeTextValue = comment.L10N?.De?.Text ?? string.Empty,
                    ItTextValue = comment.L10N?.It?.Text ?? string.Empty,
                    FrTextValue = comment.L10N?.Fr?.Text ?? string.Empty,
                    NlTextValue = comment.L10N?.Nl?.Text ?? string.Empty,
                };

                productCommentDto.Add(productComment);
            }

            _bratevelProductManager.DeleteComments();
            _bratevelProductManager.SaveComments(productCommentDto);
        }

        /// <summary>
        /// Connectors also carry ProductNumber, which is copied as is, with no empty-string
        /// fallback unlike the text fields.
        /// </summary>
        private void PopulateConnectors()
        {
            var rawData = "AlvaNex.LocalData.Files.connectors.json";
            var json = _fileManager.GetResourceAsString(rawData);
            var productConnectorsRootLocal = JsonConvert.DeserializeObject<ProductConnectorRootLocalData>(json);

            var productConnectorDto = new List<ProductConnectorDataObject>();

            foreach (var connector in productConnectorsRootLocal.Connectors)
            {
                var dataObject = new ProductConnectorDataObject();
                dataObject.ConnectorId = connector.ConnectorId;
                dataObject.ProductNumber = connector.ProductNumber;
                dataObject.Text = connector.Text ?? string.Empty;
                dataObject.EnTextValue = connector.L10N?.En?.Text ?? string.Empty;
                dataObject.DeTextValue = connector.L10N?.De?.Text ?? string.Empty;
                dataObject.ItTextValue = connector.L10N?.It?.Text ?? string.Empty;
                dataObject.FrTextValue = connector.L10N?.Fr?.Text ?? string.Empty;
                dataObject.NlTextValue = connector.L10N?.Nl?.Text ?? string.Empty;
                productConnectorDto.Add(dataObject);
            }

            _bratevelProductManager.DeleteConnectors();
            _bratevelProductManager.SaveConnectors(productConnectorDto);
        }

        /// <summary>
        /// Contract-based connector loader; it mirrors the resource version field for field and
        /// replaces the whole connector set.
        /// </summary>
        public void PopulateConnectors(List<ProductConnectorContract> connectors)
        {
            var productConnectorDto = new List<ProductConnectorDataObject>();
            foreach (var connector in connectors)
            {
                var productConnector = new ProductConnectorDataObject
                {
                    ConnectorId = connector.ConnectorId,
                    ProductNumber = connector.ProductNumber,
                    Text = connector.Text ?? string.Empty,
                    EnTextValue = connector.L10N?.En?.Text ?? string.Empty,
                    DeTextValue = connector.L10N?.De?.Text ?? string.Empty,
                    ItTextValue = connector.L10N?.It?.Text ?? string.Empty,
                    FrTextValue = connector.L10N?.Fr?.Text ?? string.Empty,
                    NlTextValue = connector.L10N?.Nl?.Text ?? string.Empty,
                };

                productConnectorDto.Add(productConnector);
            }

            _bratevelProductManager.DeleteConnectors();
            _bratevelProductManager.SaveConnectors(productConnectorDto);
        }
    }
}
