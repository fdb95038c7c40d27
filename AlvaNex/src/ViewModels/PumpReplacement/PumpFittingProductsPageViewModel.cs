/*
 * Lists the products that fit a chosen replacement pump and lets the user open one of them on a
 * detail page. On a new navigation, OnNavigatedTo takes the pump passed as
 * "SelectedReplacementPump" and keeps it. GetFittingProducts then turns the pump's Type into
 * related product keys and resolves each key to a product entity. Two flags derived from the
 * resulting list choose between showing the list and showing an empty-state label. The inherited
 * IsEshopIntroduced flag is read from settings on arrival and written back before leaving in
 * either direction, so pages that share the setting see the current value.
 */
using Acr.UserDialogs;
using Prism.Navigation;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.PumpReplacement
{
    public class PumpFittingProductsPageViewModel : ViewModelBase
    {
        private readonly IAsyncDelayer _asyncDelayer;
        private readonly ISettingsManager _settingsManager;
        private readonly IPumpReplacementProductManager _pumpReplacementProductManager;
        private readonly IBratevelProductManager _bratevelProductManager;

        /// <summary>
        /// Set only in OnNavigatedTo on a new navigation, and later forwarded to the detail page
        /// next to the chosen product; until then it stays null.
        /// </summary>
        private MasterPumpReplacementEntity _selectedReplacementPump;
        private string _type;
        private ObservableCollection<BratevelProductEntity> _fittingProducts;
        private bool _hasFittingProducts;
        private bool _willShowNoFittingProductsLabel;

        public PumpFittingProductsPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IPumpReplacementProductManager pumpReplacementProductManager,
            IBratevelProductManager bratevelProductManager,
            IAsyncDelayer asyncDelayer,
            ISettingsManager settingsManager)
            : base(
                  navigationService,
                  navigationHelperService,
                  appCenterService,
                  userDialogs)
        {
            _pumpReplacementProductManager = pumpReplacementProductManager;
            _bratevelProductManager = bratevelProductManager;
            _asyncDelayer = asyncDelayer;
            _settingsManager = settingsManager;

            BackCommand = new AsyncCommand(OnBack);
            SelectProductCommand = new AsyncCommand<BratevelProductEntity>(OnSelectProduct);
        }

        public string Type { get => _type; set => SetProperty(ref _type, value); }
        public ObservableCollection<BratevelProductEntity> FittingProducts { get => _fittingProducts; set => SetProperty(ref _fittingProducts, value); }
        public bool HasFittingProducts { get => _hasFittingProducts; set => SetProperty(ref _hasFittingProducts, value); }
        public bool WillShowNoFittingProductsLabel { get => _willShowNoFittingProductsLabel; set => SetProperty(ref _willShowNoFittingProductsLabel, value); }
        public AsyncCommand BackCommand { get; }
        public AsyncCommand<BratevelProductEntity> SelectProductCommand { get; }

        /// <summary>
        /// Saves the e-shop flag before navigating so the detail page reads the current value from
        /// settings, then hands over both the tapped product and the stored pump.
        /// </summary>
        private async Task OnSelectProduct(BratevelProductEntity product)
        {
            var parameters = new NavigationParameters();
            parameters.Add("SelectedBratevelProduct", product);
            parameters.Add("SelectedReplacementPump", _selectedReplacementPump);

            _settingsManager.SetValue("IsEshopIntroduced", IsEshopIntroduced);

            await NavigationUtilities.NavigateAsync(NavigationService, "PumpReplacementDetailPage", parameters, null, false);
        }

        private async Task OnBack()
        {
            _settingsManager.SetValue("IsEshopIntroduced", IsEshopIntroduced);
            await _asyncDelayer.Delay(100);
            await NavigationUtilities.GoBackAsync(NavigationService, null, null, false);
        }

        /// <summary>
        /// Each call replaces FittingProducts with a new collection, so results from an earlier
        /// call are dropped, and related entries whose detail lookup returns null are skipped.
        /// Example: three related keys where one has no detail give two items, HasFittingProducts
        /// true and the label hidden; no resolvable keys give an empty list and the label shown.
        /// </summary>
        public void GetFittingProducts(string type)
        {
            var pumpReplacementProducts = _pumpReplacementProductManager.GetRelatedProducts(type);

            FittingProducts = new ObservableCollection<BratevelProductEntity>();

            foreach (var pumpReplacementProduct in pumpReplacementProducts)
            {
                var product = _bratevelProductManager.GetBratevelProductDetail(pumpReplacementProduct);

                if (product != null)
                {
                    FittingProducts.Add(product);
                }
            }

            // The two flags are always opposites and are set only after the loop, so the view
            // switches once the list is complete.
            HasFittingProducts = FittingProducts.Any();
            WillShowNoFittingProductsLabel = !HasFittingProducts;
        }

        /// <summary>
        /// Loads data only for NavigationMode.New, so coming back from the detail page keeps the
        /// existing list and pump instead of reloading them.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Read before the mode check, so the flag is refreshed on every arrival, including
            // back navigation.
            IsEshopIntroduced = _settingsManager.GetValue<bool>("IsEshopIntroduced");

            if (NavigationHelperService.GetNavigationMode(parameters).Equals(NavigationMode.New))
            {
                if (parameters.ContainsKey("SelectedReplacementPump"))
                {
                    _selectedReplacementPump = (MasterPumpReplacementEntity)parameters["SelectedReplacementPump"];
                    // The cast assumes the parameter is a MasterPumpReplacementEntity; any other
                    // type throws InvalidCastException here.
                    Type = _selectedReplacementPump.Type;

                    GetFittingProducts(Type);
                }
                else
                {
                    // Without a pump there is nothing to list, so the page navigates back straight
                    // away.
                    await NavigationUtilities.GoBackAsync(NavigationService, null, null, false);
                }
            }
        }
    }
}
