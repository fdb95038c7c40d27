using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Settings
{
    public class AboutPageViewModel : BaseContactViewModel
    {
        private readonly IBratevelGtcManager _bratevelGtcManager;
        private readonly IBratevelContactManager _bratevelContactManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IPopupNavigation _popupNavigation;


        private string _appVersionString;
        private string _gtcUrl;
        private string _copyrightCompany;
        private ObservableCollection<MasterNavigationItemModel> _masterDetailItems;
        /// <summary>
        /// Counts taps toward the developer-options unlock and is reset to zero only when the fifth
        /// tap is reached.
        /// </summary>
        private int _tapCount;

        public AboutPageViewModel(INavigationService navigationService, INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IEventAggregator eventAggregator, 
            IBratevelGtcManager bratevelGtcManager, IBratevelContactManager bratevelContactManager, ISettingsManager settingsManager,
            IPopupNavigation popupNavigation) : base(navigationService,
            navigationHelperService, appCenterService, userDialogs, eventAggregator, settingsManager)
        {
            _bratevelGtcManager = bratevelGtcManager;
            _bratevelContactManager = bratevelContactManager;
            _settingsManager = settingsManager;
            _popupNavigation = popupNavigation;

            // Both commands block re-entry while running, so rapid taps cannot start overlapping
            // navigations or push duplicate popups.
            BackCommand = new AsyncCommand(OnBack, allowsMultipleExecutions: false);
            EnableDeveloperOptionsCommand = new AsyncCommand(EnableDeveloperOptions, allowsMultipleExecutions: false);
        }

        public string AppVersionString
        {
            get => _appVersionString;
            set => SetProperty(ref _appVersionString, value);
        }

        public string GtcUrl
        {
            get => _gtcUrl;
            set => SetProperty(ref _gtcUrl, value);
        }

        public string CopyrightCompany
        {
            get => _copyrightCompany;
            set => SetProperty(ref _copyrightCompany, value);
        }

        public AsyncCommand BackCommand { get; }
        public AsyncCommand EnableDeveloperOptionsCommand { get; }

        private async Task OnBack()
        {
            // The keys come from nameof, so they must match the reads in OnNavigatedTo and
            // EnableDeveloperOptions; renaming a property changes its stored key.
            _settingsManager.SetValue(nameof(IsEshopIntroduced), IsEshopIntroduced);
            _settingsManager.SetValue(nameof(IsDeveloperOptionsEnabled), IsDeveloperOptionsEnabled);
            await NavigationUtilities.GoBackAsync(NavigationService, null, null, false);
        }

        private void PopulateValues()
        {
            var gtc = _bratevelGtcManager.GetCurrentBratevelGtc();
            GtcUrl = gtc.Link;

            // ApplicationInfo is prefixed with a literal "V".
            AppVersionString = "V" + _settingsManager.ApplicationInfo;
            // The year comes from the device's local clock at each navigation and is placed into
            // the localized format string.
            CopyrightCompany = string.Format(AppResources.Settings_Copyright_Company, DateTime.Now.Year);
            BratevelContact = _bratevelContactManager.GetDefaultBratevelContact();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            PopulateValues();
            // Values are read after PopulateValues, and they overwrite whatever the properties
            // held before, so the stored settings decide what the page shows.
            IsEshopIntroduced = _settingsManager.GetValue<bool>(nameof(IsEshopIntroduced));
            IsDeveloperOptionsEnabled = _settingsManager.GetValue<bool>(nameof(IsDeveloperOptionsEnabled));
            // A fresh empty collection is assigned on every navigation, which drops any previous
            // items.
            MasterDetailItems = new ObservableCollection<MasterNavigationItemModel>();
        }

        public ObservableCollection<MasterNavigationItemModel> MasterDetailItems
        {
            get => _masterDetailItems;
            set => SetProperty(ref _masterDetailItems, value);
        }

        public int TapCount
        {
            get => _tapCount;
            set => SetProperty(ref _tapCount, value);

        }

        /// <summary>
        /// The pre-increment makes the fifth call the first to pass: taps one to four give counts
        /// of 1 to 4 and return, and the fifth gives 5 and continues.
        /// </summary>
        private async Task EnableDeveloperOptions()
        {
            if (++TapCount < 5)
            {
                return;
            }

            var dialogAlertWithTimeOut = new DialogAlertSingle()
            {
                Title = AppResources.AlertMessage_DeveloperOptions_Title,
                ContentText = AppResources.AlertMessage_DeveloperOtions_ContentText,
                ButtonText = AppResources.Alert_Message_OK
            };

            // Resetting before the popup means another five taps are needed to trigger it again.
            TapCount = 0;

            _settingsManager.SetValue(nameof(IsDeveloperOptionsEnabled), true);
            // Read back from settings instead of assigning true, so the property reflects what the
            // settings manager actually stored.
            IsDeveloperOptionsEnabled = _settingsManager.GetValue<bool>(nameof(IsDeveloperOptionsEnabled));
            // Pushed without animation; the command stays busy until the push completes.
            await _popupNavigation.PushAsync(dialogAlertWithTimeOut, false);
        }
    }
}
