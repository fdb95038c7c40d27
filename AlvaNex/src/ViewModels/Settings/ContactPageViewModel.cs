/*
 * Contact page that loads the current contact on every arrival and can pass a marker back when
 * leaving. If the page was opened with the "ShowNoTextPumpReplacement" key, OnBack adds the same
 * key to the back navigation, so the previous page gets it again. The value is an empty string,
 * because only the key's presence is checked. The e-shop flag is read on arrival and saved before
 * going back.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;

namespace AlvaNex.ViewModels.Settings
{
    public class ContactPageViewModel : BaseContactViewModel
    {
        private readonly IBratevelContactManager _bratevelContactManager;
        /// <summary>
        /// The same settings manager that is passed to the base class; it is kept here as well
        /// because the base field is private.
        /// </summary>
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Remembers only whether the key was present on the last arrival.
        /// </summary>
        private bool _showNoTextPumpReplacement;

        public ContactPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IBratevelContactManager bratevelContactManager,
            ISettingsManager settingsManager)
            : base(
                  navigationService,
                  navigationHelperService,
                  appCenterService,
                  userDialogs,
                  eventAggregator,
                  settingsManager)
        {
            _bratevelContactManager = bratevelContactManager;
            _settingsManager = settingsManager;

            BackCommand = new AsyncCommand(OnBack);
        }

        public AsyncCommand BackCommand { get; set; }

        private async Task OnBack()
        {
            _settingsManager.SetValue("IsEshopIntroduced", IsEshopIntroduced);

            var parameters = new NavigationParameters();
            if (_showNoTextPumpReplacement)
            {
                parameters.Add("ShowNoTextPumpReplacement", "");
            }

            await NavigationUtilities.GoBackAsync(NavigationService, parameters, null, false);
        }

        /// <summary>
        /// Runs on every OnNavigatedTo, so the contact shown is refreshed each time the page
        /// appears; this also sets BratevelContact before the base call and mail commands can run.
        /// </summary>
        public void PopulateValues()
        {
            BratevelContact = _bratevelContactManager.GetCurrentBratevelContact();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            _showNoTextPumpReplacement = parameters.ContainsKey("ShowNoTextPumpReplacement");

            PopulateValues();

            IsEshopIntroduced = _settingsManager.GetValue<bool>("IsEshopIntroduced");
        }
    }
}
