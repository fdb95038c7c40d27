/*
 * Runs a document search for the selected filters, shows the results, and keeps the filter groups
 * the search returns so the filter page can offer them. SearchAsync joins the Ids of the selected
 * filters with "|", stores the result items and filter groups, and sets the flags behind the
 * empty, offline and selected-filter states. SelectedFilterItems is shared state: the filter page
 * returns it, removing a chip edits it, and both trigger a new search. Tapping a result uses it to
 * pick the text to highlight before opening DocumentViewPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Exceptions;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.DocumentSearch;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Documents
{
    public class DocumentSearchPageViewModel : ViewModelBase
    {
        private readonly IKeyboardHelper _keyboardHelper;
        private readonly IDocumentsManager _documentsManager;
        private readonly IMarketManager _marketManager;
        /// <summary>
        /// Starts true and turns false only when a search fails for lack of connectivity; the next
        /// search that completes sets it back to true.
        /// </summary>
        private bool _canSearch = true;
        /// <summary>
        /// Starts true so no empty-results state appears before the first search finishes.
        /// </summary>
        private bool _hasSearchResult = true;
        private bool _hasSelectedFilter;
        private string _localFilePath;
        private ObservableCollection<object> _items;
        /// <summary>
        /// Filter groups from the last non-null search result, passed to the filter page as
        /// DocumentFilter.
        /// </summary>
        private ObservableCollection<Grouping<string, SearchFilterEntity>> _originalFilterItems;
        private ObservableCollection<SearchFilterEntity> _selectedFilterItems;

        public DocumentSearchPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IKeyboardHelper keyboardHelper,
            IDocumentsManager documentsManager,
            IMarketManager marketManager)
            : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            _documentsManager = documentsManager;
            _keyboardHelper = keyboardHelper;
            _marketManager = marketManager;

            BackCommand = new AsyncCommand(OnBack);
            SearchDocumentCommand = new AsyncCommand(OnSearchDocument);
            TryAgainCommand = new AsyncCommand(OnTryAgain);
            ItemTappedCommand = new AsyncCommand<SearchResultItemEntity>(OnItemTapped);
            RemoveSelectedFilterCommand = new AsyncCommand<SearchFilterEntity>(OnRemoveSelectedFilter);
        }

        public bool CanSearch
        {
            set => SetProperty(ref _canSearch, value);
            get => _canSearch;
        }

        public bool HasSearchResult
        {
            set => SetProperty(ref _hasSearchResult, value);
            get => _hasSearchResult;
        }

        public bool HasSelectedFilter
        {
            set => SetProperty(ref _hasSelectedFilter, value);
            get => _hasSelectedFilter;
        }

        public string LocalFilePath
        {
            set => SetProperty(ref _localFilePath, value);
            get => _localFilePath;
        }

        public ObservableCollection<object> Items
        {
            set => SetProperty(ref _items, value);
            get => _items;
        }

        public ObservableCollection<Grouping<string, SearchFilterEntity>> OriginalFilterItems
        {
            set => SetProperty(ref _originalFilterItems, value);
            get => _originalFilterItems;
        }

        public ObservableCollection<SearchFilterEntity> SelectedFilterItems
        {
            set => SetProperty(ref _selectedFilterItems, value);
            get => _selectedFilterItems;
        }

        public AsyncCommand BackCommand { get; }

        public AsyncCommand SearchDocumentCommand { get; }

        public AsyncCommand TryAgainCommand { get; }

        public AsyncCommand<SearchResultItemEntity> ItemTappedCommand { get; }

        public AsyncCommand<SearchFilterEntity> RemoveSelectedFilterCommand { get; }

        private async Task OnBack()
        {
            _keyboardHelper.HideKeyboard();
            await NavigationUtilities.GoBackAsync(NavigationService);
        }

        /// <summary>
        /// Null filters mean an empty list, so the search string is empty. Ids are joined with "|";
        /// for example, filters with Ids "pump" and "42" give "pump|42".
        /// </summary>
        private async Task SearchAsync(List<SearchFilterEntity> searchFilters = null)
        {
            UserDialogs.ShowLoading(AppResources.Document_Search_Searching);

            // Reset properties
            HasSelectedFilter = false;
            HasSearchResult = true;

            if (searchFilters == null)
            {
                searchFilters = new List<SearchFilterEntity>();
            }

            try
            {
                var documentLanguages = _marketManager.GetDocumentLanguage();

                var searchResult = await _documentsManager.Search(
                    string.Join("|", searchFilters.Select(x => x.Id)),
                    documentLanguages.Item2,
                    documentLanguages.Item2,
                    documentLanguages.Item1);

                if (searchResult != null)
                {
                    // Items and OriginalFilterItems are replaced together from the two parts of
                    // the result, so the filter options match the latest non-null search result.
                    Items = new ObservableCollection<object>(searchResult.Item1);
                    OriginalFilterItems = new ObservableCollection<Grouping<string, SearchFilterEntity>>(searchResult.Item2);
                    if (!Items.Any())
                    {
                        HasSearchResult = false;
                    }
                }
                else
                {
                    // A null result leaves the previous Items and filter groups in place and only
                    // clears HasSearchResult.
                    HasSearchResult = false;
                }

                CanSearch = true;
            }
            catch (NoInternetConnectivityException)
            {
                // When offline, earlier results and filter groups are kept. CanSearch false marks
                // the failure, and TryAgainCommand reruns the search.
                CanSearch = false;
            }

            // Computed from the property rather than the searchFilters argument, after the search,
            // in both the success and offline paths.
            HasSelectedFilter = SelectedFilterItems != null && SelectedFilterItems.Any();

            UserDialogs.HideLoading();
        }

        private async Task OnTryAgain()
        {
            // A null selection is passed as null, which SearchAsync turns into an empty list.
            await SearchAsync(SelectedFilterItems?.ToList());
        }

        private async Task OnSearchDocument()
        {
            // Ensures the filter page receives a collection it can copy and add to.
            if (SelectedFilterItems == null)
            {
                SelectedFilterItems = new ObservableCollection<SearchFilterEntity>();
            }
            
            var navigationParams = new NavigationParameters
            {
                { "DocumentFilter", OriginalFilterItems },
                { "DocumentSelectedFilter", SelectedFilterItems }
            };
            await NavigationUtilities.NavigateAsync(NavigationService, nameof(Views.Documents.DocumentSearchFilterPage), navigationParams);
        }

        private async Task OnItemTapped(SearchResultItemEntity item)
        {
            UserDialogs.ShowLoading(AppResources.Document_Search_Opening);

            try
            {
                var pdfLink = await _documentsManager.GetLink(item.DocumentLink);
                if (pdfLink != null)
                {
                    UserDialogs.HideLoading();
                    // Highlighting applies only to hits whose page number is above 0. It uses the
                    // first selected filter whose Id equals its Name, as with the manual entries
                    // the filter page builds from typed text. For example, a typed "pump" gives
                    // "pump"; with no such filter the value is null.
                    var highlightedText = item.PageNumber > 0
                        ? SelectedFilterItems?.FirstOrDefault(x => x.Id == x.Name)?.Id
                        : string.Empty;
                    await ViewDocumentNavigation(item.Name, pdfLink, item.PageNumber, highlightedText);
                }
                else
                {
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(AppResources.Document_Search_CantLoadDocument);
                }
            }
            catch (NoInternetConnectivityException)
            {
                UserDialogs.HideLoading();
                await UserDialogs.AlertAsync(AppResources.Document_Search_NoInternetConnection);
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }

        private async Task OnRemoveSelectedFilter(SearchFilterEntity item)
        {
            // Expects SelectedFilterItems to be non-null. The search reruns even if the item was
            // not in the collection.
            SelectedFilterItems.Remove(item);
            await SearchAsync(SelectedFilterItems.ToList());
        }

        public async Task ViewDocumentNavigation(string title, string pdfLink, long pageNumber, string highlightedText)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("DocumentTitle", title);
            navigationParams.Add("DocumentFilePath", pdfLink);
            navigationParams.Add("DocumentPageNumber", pageNumber);
            navigationParams.Add("DocumentHighlightedText", highlightedText);
            await NavigationUtilities.NavigateAsync(NavigationService, nameof(Views.Documents.DocumentViewPage), navigationParams);
        }

        /// <summary>
        /// Searches on first arrival, or when the filter page returns a selection. A plain back
        /// navigation, such as from the viewer or from the filter page with nothing added, keeps
        /// the results already shown.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.GetNavigationMode() == NavigationMode.New || parameters.ContainsKey("DocumentSelectedFilter"))
            {
                if (parameters.ContainsKey("DocumentSelectedFilter"))
                {
                    // Takes the returned collection as is, which is the filter page's own copy.
                    SelectedFilterItems = parameters.GetValue<ObservableCollection<SearchFilterEntity>>("DocumentSelectedFilter");
                }

                await SearchAsync(SelectedFilterItems?.ToList());
            }
        }
    }
}
