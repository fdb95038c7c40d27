/*
 * Downloads the sortiment, then downloads the pump replacement exchange of each market listed in
 * it. Only when every download succeeded does it replace local data: it deletes all pump
 * replacement data, stores each market's pumps, then merges categories, comments and connectors
 * across markets by id and stores them. Because all downloads finish before the delete, a missing
 * sortiment or a failed market download returns false and leaves stored data untouched. An
 * exception while merging or saving also returns false, but by then the pumps written in the store
 * loop stay written.
 */
using AlvaNex.DataContracts.Response;
using AlvaNex.Managers.Abstractions;
using AlvaNex.WebServices.Abstractions;
using Plugin.Connectivity.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AlvaNex.Managers.PumpReplacementManagers
{
    public class PumpReplacementUpdateManager : ManagerBase, IPumpReplacementUpdateManager
    {
        private readonly ISortimentWebService _sortimentWebService;
        private readonly IPumpReplacementWebService _pumpReplacementWebService;
        private readonly IMasterPumpReplacementManager _masterPumpReplacementManager;

        public PumpReplacementUpdateManager(IConnectivity connectivity, IServiceEntityMapper mapper,
            ISortimentWebService sortimentWebService, IPumpReplacementWebService pumpReplacementWebService,
            IMasterPumpReplacementManager masterPumpReplacementManager) : base(connectivity, mapper)
        {
            _sortimentWebService = sortimentWebService;
            _pumpReplacementWebService = pumpReplacementWebService;
            _masterPumpReplacementManager = masterPumpReplacementManager;
        }

        /// <summary>
        /// To request Sortiment document from the API and all the Pump Replacement data for the markets it contains;
        /// if all network calls were successful the local pump replacement data will be replaced
        /// </summary>
        /// <returns>true=pump replacement data saved successfully; false=update has failed</returns>
        public async Task<bool> Update()
        {
            bool hasError = false;
            // The sortiment is requested without a connectivity check here. Connectivity is
            // checked per market in the loop below.
            var sortimentContract = await _sortimentWebService.GetSortiment();

            List<Tuple<string, PumpReplacementRootContract>> exchanges = new List<Tuple<string, PumpReplacementRootContract>>();

            // A null sortiment or market list ends the update before anything is deleted.
            if (sortimentContract?.Markets == null) return false;
            
            foreach (var market in sortimentContract.Markets)
            {
                // The key is upper-cased in place on the contract. The same key is used for the
                // request, for storing, and for the "DE"/"CH"/"AT"/"EU"/"IT"/"NL" cases in the
                // merge methods, which only match upper-case keys.
                market.Key = market.Key.ToUpper();
                PumpReplacementRootContract pumps = null;
                // When offline, pumps stays null, so losing the connection during the loop counts
                // as a failed market.
                if (Connectivity.IsConnected)
                    pumps = await _pumpReplacementWebService.GetExchange(market.Key);
                // The first market without data sets hasError and stops the loop. Exchanges
                // already downloaded are discarded because the method then returns false.
                if (pumps != null)
                    exchanges.Add(new Tuple<string, PumpReplacementRootContract>(market.Key, pumps));
                else
                {
                    hasError = true;
                    break;
                }
            }

            if (hasError) return false;
            
            // Runs only after every market downloaded, so local data is never cleared for a
            // partial download.
            _masterPumpReplacementManager.DeleteAllPumpReplacement();

            // item1 is the upper-cased market key and item2 that market's downloaded contract.
            foreach (var (item1, item2) in exchanges)
                _masterPumpReplacementManager.PopulatePumpReplacement(item1, item2);

            // The three merge methods rethrow, so any failure while merging or saving becomes a
            // false result here. A null Categories, Comments or Connectors list in any market
            // makes its foreach throw and also ends here.
            try
            {
                PopulateCategories(exchanges);
                PopulateComments(exchanges);
                PopulateConnectors(exchanges);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Merges categories of all markets into one list with one entry per CategoryId, then
        /// stores the list. The first market that has an id supplies the object kept in the list,
        /// which is that contract instance itself. Later markets with the same id only add
        /// localizations to it.
        /// </summary>
        private void PopulateCategories(List<Tuple<string, PumpReplacementRootContract>> exchanges)
        {
            try
            {
                var categories = new List<ProductCategoryContract>();
                foreach (var (item1, item2) in exchanges)
                {
                    var marketKey = item1;
                    var pumpReplacementRootContract = item2;
                    foreach (var category in pumpReplacementRootContract.Categories)
                    {
                        // Linear search over the merged list, so each lookup scales with the
                        // number of categories already collected.
                        var existingCategory = categories.FirstOrDefault(x => x.CategoryId == category.CategoryId);
                        if (existingCategory == null)
                        {
                            categories.Add(category);
                        }
                        else
                        {
                            // Ensures a localization container exists before later markets write
                            // into it.
                            if (existingCategory.L10N == null)
                                existingCategory.L10N = new LocalizationContract();
                            // When the later category carries localizations, each non-null
                            // language replaces the stored one and null languages keep it. For
                            // example, stored De "Pumpe" with incoming En "Pump" and De null ends
                            // with both De and En set.
                            if (category.L10N != null)
                            {
                                existingCategory.L10N.En = category.L10N.En ?? existingCategory.L10N.En;
                                existingCategory.L10N.De = category.L10N.De ?? existingCategory.L10N.De;
                                existingCategory.L10N.Fr = category.L10N.Fr ?? existingCategory.L10N.Fr;
                                existingCategory.L10N.It = category.L10N.It ?? existingCategory.L10N.It;
                                existingCategory.L10N.Nl = category.L10N.Nl ?? existingCategory.L10N.Nl;
                            }
                            else
                            {
                                // Without localizations, the later market's plain Name is filed
                                // under its language: DE, CH and AT go to De, EU to En, IT to It,
                                // NL to Nl. Any other key adds nothing, and no key fills Fr. The
                                // first market's own Name is not copied into L10N.
                                switch (marketKey)
                                {
                                    case "DE":
                                        existingCategory.L10N.De = new LocalizationDetailContract {Name = category.Name};
                                        break;
                                    case "CH":
                                        existingCategory.L10N.De = new LocalizationDetailContract {Name = category.Name};
                                        break;
                                    case "AT":
                                        existingCategory.L10N.De = new LocalizationDetailContract {Name = category.Name};
                                        break;
                                    case "EU":
                                        existingCategory.L10N.En = new LocalizationDetailContract {Name = category.Name};
                                        break;
                                    case "IT":
                                        existingCategory.L10N.It = new LocalizationDetailContract {Name = category.Name};
                                        break;
                                    case "NL":
                                        existingCategory.L10N.Nl = new LocalizationDetailContract {Name = category.Name};
                                        break;
                                }
                            }
                        }
                    }
                }

                // Any exception while merging or saving is passed on, so Update returns false
                // if categories were not stored.
                _masterPumpReplacementManager.PopulateCategories(categories);
            }
            catch (Exception e)
            {
                // throw; rethrows with the original stack trace, so Update's catch receives the
                // first failure.
                throw;
            }
        }

        /// <summary>
        /// Applies the same merge as PopulateCategories to comments: one entry per CommentId, the
        /// first market's object kept, later markets adding localizations. For markets without
        /// localizations, the plain Text goes into the Text field of the matching language.
        /// </summary>
        private void PopulateComments(List<Tuple<string, PumpReplacementRootContract>> exchanges)
        {
            try
            {
                var comments = new List<ProductCommentContract>();
                foreach (var (item1, item2) in exchanges)
                {
                    var marketKey = item1;
                    var pumpReplacementRootContract = item2;
                    foreach (var comment in pumpReplacementRootContract.Comments)
                    {
                        var existingComment = comments.FirstOrDefault(x => x.CommentId == comment.CommentId);
                        if (existingComment == null)
                        {
                            comments.Add(comment);
                        }
                        else
                        {
                            if (existingComment.L10N == null)
                                existingComment.L10N = new LocalizationContract();
                            if (comment.L10N != null)
                            {
                                existingComment.L10N.En = comment.L10N.En ?? existingComment.L10N.En;
                                existingComment.L10N.De = comment.L10N.De ?? existingComment.L10N.De;
                                existingComment.L10N.Fr = comment.L10N.Fr ?? existingComment.L10N.Fr;
                                existingComment.L10N.It = comment.L10N.It ?? existingComment.L10N.It;
                                existingComment.L10N.Nl = comment.L10N.Nl ?? existingComment.L10N.Nl;
                            }
                            else
                            {
                                // Market-to-language mapping matches PopulateCategories: DE, CH
                                // and AT to De, EU to En, IT to It, NL to Nl, and other keys are
                                // ignored.
                                switch (marketKey)
                                {
                                    case "DE":
                                        existingComment.L10N.De = new LocalizationDetailContract {Text = comment.Text};
                                        break;
                                    case "CH":
                                        existingComment.L10N.De = new LocalizationDetailContract {Text = comment.Text};
                                        break;
                                    case "AT":
                                        existingComment.L10N.De = new LocalizationDetailContract {Text = comment.Text};
                                        break;
                                    case "EU":
                                        existingComment.L10N.En = new LocalizationDetailContract {Text = comment.Text};
                                        break;
                                    case "IT":
                                        existingComment.L10N.It = new LocalizationDetailContract {Text = comment.Text};
                                        break;
                                    case "NL":
                                        existingComment.L10N.Nl = new LocalizationDetailContract {Text = comment.Text};
                                        break;
                                }
                            }
                        }
                    }
                }

                // Failures are passed on as for categories; Update then returns false.
                _masterPumpReplacementManager.PopulateComments(comments);
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Applies the same merge to connectors, keyed by ConnectorId. Later markets without
        /// localizations contribute their Text to the language of their market.
        /// </summary>
        private void PopulateConnectors(List<Tuple<string, PumpReplacementRootContract>> exchanges)
        {
            try
            {
                var connectors = new List<ProductConnectorContract>();
                foreach (var (item1, item2) in exchanges)
                {
                    var marketKey = item1;
                    var pumpReplacementRootContract = item2;
                    foreach (var connector in pumpReplacementRootContract.Connectors)
                    {
                        // Each connector id is kept once. A later market's localizations are
                        // folded into the first market's object.
                        var existingConnector = connectors.FirstOrDefault(x => x.ConnectorId == connector.ConnectorId);
                        if (existingConnector == null)
                        {
                            connectors.Add(connector);
                        }
                        else
                        {
                            if (existingConnector.L10N == null)
                                existingConnector.L10N = new LocalizationContract();
                            if (connector.L10N != null)
                            {
                                existingConnector.L10N.En = connector.L10N.En ?? existingConnector.L10N.En;
                                existingConnector.L10N.De = connector.L10N.De ?? existingConnector.L10N.De;
                                existingConnector.L10N.Fr = connector.L10N.Fr ?? existingConnector.L10N.Fr;
                                existingConnector.L10N.It = connector.L10N.It ?? existingConnector.L10N.It;
                                existingConnector.L10N.Nl = connector.L10N.Nl ?? existingConnector.L10N.Nl;
                            }
                            else
                            {
                                switch (marketKey)
                                {
                                    case "DE":
                                        existingConnector.L10N.De = new LocalizationDetailContract {Text = connector.Text};
                                        break;
                                    case "CH":
                                        existingConnector.L10N.De = new LocalizationDetailContract {Text = connector.Text};
                                        break;
                                    case "AT":
                                        existingConnector.L10N.De = new LocalizationDetailContract {Text = connector.Text};
                                        break;
                                    case "EU":
                                        existingConnector.L10N.En = new LocalizationDetailContract {Text = connector.Text};
                                        break;
                                    case "IT":
                                        existingConnector.L10N.It = new LocalizationDetailContract {Text = connector.Text};
                                        break;
                                    case "NL":
                                        existingConnector.L10N.Nl = new LocalizationDetailContract {Text = connector.Text};
                                        break;
                                }
                            }
                        }
                    }
                }

                // Failures are passed on as for categories; Update then returns false.
                _masterPumpReplacementManager.PopulateConnectors(connectors);
            }
            catch (Exception e)
            {
                throw;
            }
        }
    }
}
