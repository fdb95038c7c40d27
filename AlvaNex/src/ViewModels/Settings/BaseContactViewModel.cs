/*
 * Gives contact pages three actions: dialing the contact's number, composing an e-mail to the
 * contact's address, and opening a link passed in from the view. Each handler clears
 * CanNavigateToWeb at its start and sets it back at its end, and any exception is shown in an
 * alert and written to the console. The actual dialing, mailing and link opening are delegated to
 * the settings manager.
 */
using Acr.UserDialogs;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;

namespace AlvaNex.ViewModels.Settings
{
    /// <summary>
    /// Shared base for contact pages: calling, e-mailing and opening a web link. A subclass must
    /// set BratevelContact before the call or mail commands run. If it is null, the exception ends
    /// in the catch and is shown as an alert.
    /// </summary>
    public class BaseContactViewModel : ViewModelBase
    {
        private readonly ISettingsManager _settingsManager;

        private BratevelContactEntity _bratevelContact;
        /// <summary>
        /// Starts true, so links are enabled until a handler runs.
        /// </summary>
        private bool _canNavigateToWeb = true;

        public BaseContactViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            ISettingsManager settingsManager)
            : base(
                  navigationService,
                  navigationHelperService,
                  appCenterService,
                  userDialogs,
                  eventAggregator)
        {
            _settingsManager = settingsManager;

            CallCommand = new AsyncCommand(OnCall);
            ShareCommand = new AsyncCommand(OnShare);
            VisitSiteCommand = new AsyncCommand<string>(OnSiteVisit);
        }

        public bool CanNavigateToWeb { get => _canNavigateToWeb; set => SetProperty(ref _canNavigateToWeb, value); }

        public BratevelContactEntity BratevelContact { get => _bratevelContact; set => SetProperty(ref _bratevelContact, value); }

        public AsyncCommand CallCommand { get; }

        public AsyncCommand ShareCommand { get; }

        public AsyncCommand<string> VisitSiteCommand { get; }

        private async Task OnCall()
        {
            try
            {
                CanNavigateToWeb = false;
                var phoneNumber = BratevelContact.ContactNumber;
                // A null or empty number skips dialing, but the flag is still restored.
                if (!string.IsNullOrEmpty(phoneNumber))
                {
                    // Spaces are removed so the tel: URI has none; for example "12 34 56" becomes
                    // "tel:123456".
                    phoneNumber = phoneNumber.Replace(" ", string.Empty);
                    _settingsManager.TryOpenAsync($"tel:{phoneNumber}");
                }
                CanNavigateToWeb = true;
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                System.Console.WriteLine(ex);
            }
        }

        private async Task OnShare()
        {
            try
            {
                CanNavigateToWeb = false;
                var email = BratevelContact.EmailAddress;
                if (!string.IsNullOrEmpty(email))
                {
                    // Only the recipient is filled; subject and body are left empty.
                    var message = new EmailMessage
                    {
                        Subject = "",
                        Body = "",
                        To = new List<string> { email },
                    };

                    _settingsManager.ComposeEmail(message);
                }
                CanNavigateToWeb = true;
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// The site comes from the command parameter bound in the view; a null or empty value opens
        /// nothing.
        /// </summary>
        private async Task OnSiteVisit(string site)
        {
            try
            {
                CanNavigateToWeb = false;
                if (!string.IsNullOrEmpty(site))
                {
                    _settingsManager.TryOpenAsync(site);
                }
                CanNavigateToWeb = true;
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
                System.Console.WriteLine(ex);
            }
        }
    }
}
