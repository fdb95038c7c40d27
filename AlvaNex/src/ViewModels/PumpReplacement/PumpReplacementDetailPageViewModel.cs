/*
 * View model for a pump replacement detail page. On navigation it takes the chosen product and
 * replacement pump from the navigation parameters, loads the current contact, builds the remarks
 * and adapter text, and rewrites the product's three web links from the market's link template.
 * The commands then work on that state: share writes a text file and opens an email with it
 * attached, call dials the contact, web navigation opens one of the three links, and the shop
 * command shows an introduction popup the first time and a pump search page after that. Four of
 * the five commands read state that OnNavigatedTo sets, so they expect it to have run first.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.CustomControls;
using AlvaNex.Entities;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Services;
using AlvaNex.Common.Utilities;
using Plugin.Messaging;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using AlvaNex.Common.Utilities.Abstractions;

#endregion

namespace AlvaNex.ViewModels.PumpReplacement
{
    public class PumpReplacementDetailPageViewModel : ViewModelBase
    {
        #region -- Private fields --
        readonly IMessaging _messagingPlugin;
        readonly IBratevelContactManager _bratevelContactManager;
        readonly ISortimentManager _sortimentManager;
        readonly ISettingsManager _settingsManager;
        readonly ILocalRegionService _localRegionService;
        readonly IMarketManager _marketManager;
        readonly IPumpReplacementManager _pumpReplacementManager;
        BratevelProductEntity _bratevelProduct;
        string _remarksText, _adapterText;
        MasterPumpReplacementEntity _selectedReplacementPump;
        BratevelContactEntity _bratevelContact;
        string _queryString;
        /// <summary>
        /// Starts true. The web and call actions set it to false while they run and back to true
        /// when they finish.
        /// </summary>
        bool _canNavigateToWeb = true;
        #endregion

        #region -- Constructor --
        public PumpReplacementDetailPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IMessaging messagingPlugin,
            IFileService fileService,
            IMarketManager marketManager,
            IBratevelContactManager bratevelContactManager,
            ISortimentManager sortimentManager,
            ISettingsManager settingsManager,
            ILocalRegionService localRegionService,
            IPopupNavigation popupNavigation,
            IPumpReplacementManager pumpReplacementManager
        ) : base(navigationService, navigationHelperService, appCenterService, userDialogs, popupNavigation, fileService)
        {
            _messagingPlugin = messagingPlugin;
            _bratevelContactManager = bratevelContactManager;
            _sortimentManager = sortimentManager;
            _settingsManager = settingsManager;
            _localRegionService = localRegionService;
            _marketManager = marketManager;
            _pumpReplacementManager = pumpReplacementManager;

            // With allowsMultipleExecutions set to false, a command ignores new taps while its
            // previous task is still running, so a double tap cannot send two emails or push two
            // popups.
            BackCommand = new AsyncCommand(OnBack, allowsMultipleExecutions: false);
            ShareCommand = new AsyncCommand<string>(OnShare, allowsMultipleExecutions: false);
            CallCommand = new AsyncCommand(OnCall, allowsMultipleExecutions: false);
            NavigateToWebCommand = new AsyncCommand<string>(OnNavigateToWebCall, allowsMultipleExecutions: false);
            OpenShopCommand = new AsyncCommand(OpenShop, allowsMultipleExecutions: false);

            // Runs in the constructor, so IsSwitzerland is already set before the first navigation
            // reaches this page.
            GetDeviceRegion();
        }
        #endregion

        #region -- Public properties --
        public bool CanNavigateToWeb
        {
            get { return _canNavigateToWeb; }
            set { SetProperty(ref _canNavigateToWeb, value); }
        }
        public BratevelProductEntity BratevelProduct
        {
            get { return _bratevelProduct; }
            set { SetProperty(ref _bratevelProduct, value); }
        }
         public string RemarksText
        {
            get { return _remarksText; }
            set
            {
                SetProperty(ref _remarksText, value);

            }
        }

        public string AdapterText
        {
            get { return _adapterText; }
            set { SetProperty(ref _adapterText, value); }
        }

        public MasterPumpReplacementEntity SelectedReplacementPump
        {
            get { return _selectedReplacementPump; }
            set
            {
                SetProperty(ref _selectedReplacementPump, value);

            }
        }

        public BratevelContactEntity BratevelContact
        {
            get { return _bratevelContact; }
            set
            {
                SetProperty(ref _bratevelContact, value);

            }
        }

        #endregion

        #region -- Public Command Properties --
        public AsyncCommand BackCommand { get; }
        public AsyncCommand<string> ShareCommand { get; }
        public AsyncCommand CallCommand { get; }
        public AsyncCommand<string> NavigateToWebCommand { get; }
        public AsyncCommand OpenShopCommand { get; }
        #endregion

        #region -- Private helpers --

        /// <summary>
        /// The IsEshopIntroduced flag is saved on the way back, so a popup shown on this page is
        /// remembered even when the shop was never opened.
        /// </summary>
        async Task OnBack()
        {
            await NavigationUtilities.GoBackAsync(NavigationService);
            _settingsManager.SetValue(nameof(IsEshopIntroduced), IsEshopIntroduced);
        }

        async Task OnShare(string to)
        {
            // Every run of characters outside 0-9, a-z and A-Z is stripped, so a type "AB 25-60/1"
            // gives the file "AB25601.txt". A type made only of symbols gives ".txt".
            var fileName = Regex.Replace(BratevelProduct.Type, "[^0-9a-zA-Z]+", "") + ".txt";
            var filePath = FileService.GetFilePath(fileName);

            // Windows-style line breaks are used on every platform except iOS, which gets a bare
            // line feed. The separator is passed into the email text generation.
            string seperator = "\r\n";

            if (Device.RuntimePlatform == "iOS")
            {
                seperator = "\n";
            }

            // The adapter text is composed again from the product here, instead of reading the
            // AdapterText property.
            var content = _pumpReplacementManager.GenerateEmail( seperator, BratevelProduct, BratevelContact, SelectedReplacementPump, ComposeAdapterText());
            FileService.WriteToAFile(filePath, content.ToString());

            // The text file has already been written at this point, even when no mail client is
            // available and only the alert is shown.
            if (_messagingPlugin.EmailMessenger.CanSendEmail)
            {
                UserDialogs.ShowLoading(AppResources.Loading_Message_EmailRedirect);

              
                var emailMessageBuilder = new EmailMessageBuilder()
                            .Subject(BratevelProduct.Type)
                            .Body(content.ToString())
                            .WithAttachment(filePath, "text/plain");
                // A recipient is added only when one is given. Otherwise the message is built
                // without one.
                if (!string.IsNullOrEmpty(to))
                {
                    emailMessageBuilder.To(to);
                }
                var message = emailMessageBuilder.Build();

                _messagingPlugin.EmailMessenger.SendEmail(message);

                // HideLoading runs right after SendEmail returns. The loading dialog covers only
                // the time spent building and handing off the message.
                UserDialogs.HideLoading();
            }
            else
            {
                await UserDialogs.AlertAsync(AppResources.Alert_Message_FailedToCreateMail_Message, AppResources.Alert_Message_FailedToCreateMail_Title);
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. TryOpenAsync is not awaited, so the
        /// loading dialog and CanNavigateToWeb are reset right after the open has started.
        /// </summary>
        Task OnNavigateToWebCall(string param)
        {
            CanNavigateToWeb = false;
            UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

            string url = string.Empty;

            // These keys are the same words SetProductLink puts in place of "$2". Any other
            // parameter leaves url empty, and nothing is opened.
            switch (param)
            {
                case "datasheet":
                    url = BratevelProduct.DataSheetLink;
                    break;
                case "operating-instructions":
                    url = BratevelProduct.OperatingInstructionsLink;
                    break;
                case "product":
                    url = BratevelProduct.OtherInformationLink;
                    break;
            }


            UserDialogs.HideLoading();

            if (!string.IsNullOrEmpty(url))
            {
                _settingsManager.TryOpenAsync(url);
            }

            CanNavigateToWeb = true;
            return Task.CompletedTask;
        }
        /// <summary>
        /// The dial string is "tel:" followed by the contact number. An exception raised here, for
        /// example when no current contact exists, is printed to the console and its message is
        /// shown in an alert with a close button.
        /// </summary>
        async Task OnCall()
        {
            try
            {
                CanNavigateToWeb = false;
                UserDialogs.ShowLoading(AppResources.Alert_Message_Loading);

                UserDialogs.HideLoading();

                _settingsManager.TryOpenAsync($"tel:{BratevelContact.ContactNumber}");

                CanNavigateToWeb = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
            }
        }

        void SetBratevelProductProperties()
        {
            // An empty or null remark is replaced by the localized "no remarks" text, so the page
            // always shows some text.
            RemarksText = !string.IsNullOrEmpty(BratevelProduct.Remarks) ? BratevelProduct.Remarks : AppResources.Pump_Replacement_Detail_Page_No_Remarks_Here;
            AdapterText = ComposeAdapterText();
        }

        /// <summary>
        /// A null or empty adapter list gives an empty string and CreateAdapterText is not called.
        /// </summary>
        string ComposeAdapterText()
        {
            var adapterText = "";
            var adapterInfoList = BratevelProduct.AdapterInfos?.ToList();

            if (adapterInfoList != null && adapterInfoList.Any())
            {
                adapterText = CreateAdapterText(adapterInfoList);
            }
            return adapterText;
        }

        /// <summary>
        /// Text is produced only for one or two adapters. Zero adapters, or three and more, give an
        /// empty string. One adapter with NumberOfPieces 2, Code "A1" and ItemNumber 123 gives "2x
        /// A1 (123)". With ItemNumber 0 it gives just "A1".
        /// </summary>
        public string CreateAdapterText(IReadOnlyCollection<AdapterInfo> adapterInfoList)
        {
            var adapterText = "";
            if (adapterInfoList.Count == 1)
            {
                // Count is exactly one in this branch, so SingleOrDefault cannot throw on multiple
                // elements here.
                var adapater = adapterInfoList.SingleOrDefault();
                if (adapater != null)
                {
                    adapterText = adapater.ItemNumber != 0 ? $"{adapater.NumberOfPieces}x {adapater.Code} ({adapater.ItemNumber})" : adapater.Code;
                }
            }
            else if (adapterInfoList.Count == 2)
            {
                var firstAdapter = string.Empty;
                var first = adapterInfoList.ElementAtOrDefault(0);
                if (first != null)
                {
                    // In the two-adapter case the item number is always written in brackets, even
                    // when it is 0.
                    firstAdapter = $"{first.NumberOfPieces}x {first.Code} ({first.ItemNumber})";
                }

                var secondAdapter = string.Empty;
                var second = adapterInfoList.ElementAtOrDefault(1);
                if (second != null)
                {
                    secondAdapter = $"{second.NumberOfPieces}x {second.Code} ({second.ItemNumber})";
                }

                // Two adapters are joined with a fixed CRLF, whatever the separator OnShare uses
                // for the email.
                adapterText = $"{firstAdapter}\r\n{secondAdapter}";
            }
            return adapterText;
        }

        private void SetProductLink()
        {
            // The tuple's first item selects the stored sortiment markets. The second item is the
            // language code used in the switch below.
            var market = _marketManager.GetMarketLanguage();
            var markets = _sortimentManager.GetSortimentMarketsFromDB(market.Item1);
            if (markets != null)
            {
                var productLink = string.Empty;
                // Only these language codes produce a link (ES, which the EU market keeps, takes the
                // EN one); any other code leaves productLink empty and the product keeps whatever
                // links it already had.
                switch (market.Item2)
                {
                    case "DE":
                        productLink = markets.MarketLink.De.OriginalString;
                        break;
                    case "IT":
                        productLink = markets.MarketLink.It.OriginalString;
                        break;
                    case "ES":
                    case "EN":
                        productLink = markets.MarketLink.En.OriginalString;
                        break;
                    case "FR":
                        productLink = markets.MarketLink.Fr.OriginalString;
                        break;
                    case "NL":
                        productLink = markets.MarketLink.Nl.OriginalString;
                        break;
                }

                if (!string.IsNullOrEmpty(productLink))
                {
                    // "$1" becomes the product id and "$2" the link kind. A template "x/$1/$2"
                    // with ProductId 42 gives "x/42/datasheet". The product entity itself is
                    // changed, so the new links stay on the object that was passed in.
                    BratevelProduct.DataSheetLink = productLink.Replace("$1", BratevelProduct.ProductId.ToString()).Replace("$2", "datasheet");
                    BratevelProduct.OperatingInstructionsLink = productLink.Replace("$1", BratevelProduct.ProductId.ToString()).Replace("$2", "operating-instructions");
                    BratevelProduct.OtherInformationLink = productLink.Replace("$1", BratevelProduct.ProductId.ToString()).Replace("$2", "product");
                }
            }
        }
        #endregion

        #region -- Overrides --
        /// <summary>
        /// The product and the pump are replaced only when their keys are present. A navigation
        /// without them keeps the values from an earlier visit.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("SelectedBratevelProduct"))
            {
                BratevelProduct = (BratevelProductEntity)parameters["SelectedBratevelProduct"];
                SetBratevelProductProperties();
            }

            if (parameters.ContainsKey(nameof(SelectedReplacementPump)))
            {
                SelectedReplacementPump = (MasterPumpReplacementEntity)parameters[nameof(SelectedReplacementPump)];
            }

            // The contact is read again on every navigation, so a change of contact elsewhere
            // shows up when the page is revisited.
            BratevelContact = _bratevelContactManager.GetCurrentBratevelContact();
            // Must run after BratevelProduct is set above, since it writes the three links onto
            // that product; on a navigation without "SelectedBratevelProduct" and no earlier
            // product it would dereference null.
            SetProductLink();
            // Read on each navigation. OpenShop and OnBack rely on this loaded value when they
            // write it back.
            IsEshopIntroduced = _settingsManager.GetValue<bool>(nameof(IsEshopIntroduced));
        }

        #endregion

        #region -- Eshop Open Helpers --

        public string QueryString
        {
            get { return _queryString; }
            set { SetProperty(ref _queryString, value); }
        }

        /// <summary>
        /// Spaces in the pump type become '+' for the query string, so "UPS 25-60" gives
        /// "UPS+25-60". If the pump or its type is null, the exception message is shown and the
        /// previous QueryString is returned unchanged.
        /// </summary>
        async Task<string> GenerateUriQuery()
        {
            try
            {
                QueryString = SelectedReplacementPump.Type.Replace(" ", "+");
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
            }

            return QueryString;
        }

        /// <summary>
        /// On first use the flag is set and saved before the popup is shown, so closing the popup
        /// without pressing its button still counts as introduced. Later taps skip the popup and go
        /// straight to the search.
        /// </summary>
        private async Task OpenShop()
        {
            if (!IsEshopIntroduced)
            {
                IsEshopIntroduced = true;
                _settingsManager.SetValue(nameof(IsEshopIntroduced), IsEshopIntroduced);
                await EshopIntroductionPopup();
            }
            else
            {
                var queryParam = await GenerateUriQuery();
                // The base address comes from UriPerLanguage and the old pump type is passed as
                // the old_pump query parameter.
                var uri = $"{UriPerLanguage}/pumpsearch/?old_pump={queryParam}";
                await _settingsManager.OpenShop(uri);
            }
        }

        async Task EshopIntroductionPopup()
        {
            var popup = new DialogAlertSingle()
            {
                Title = AppResources.Alert_Message_Eshop_Title,
                ContentText = AppResources.Alert_Message_ContentText,
                ButtonText = AppResources.Alert_Message_OK,
                ImageSourceText = AppResources.Alert_Message_NewFeature_Popup_ImageSourceText,
                ButtonCommand = new AsyncCommand(async () =>
               {
                   var queryParam = await GenerateUriQuery();
                   var uri = $"{UriPerLanguage}/pumpsearch/?old_pump={queryParam}";
                   await _settingsManager.OpenShop(uri);
               })
            };
            // The popup is pushed without animation.
            await PopupNavigation.PushAsync(popup, false);
        }

        void GetDeviceRegion()
        {
            var shop = _localRegionService.GetLocalRegion();

            // Only the exact region code "CH" sets IsSwitzerland to true. Any other value,
            // including null, sets it to false.
            IsSwitzerland = shop == "CH";
        }

        #endregion
    }
}
