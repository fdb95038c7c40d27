/*
 * Backs one wizard step where the user describes a system: seven per-field error flags feed a
 * single check that shows or hides one shared footer error message. Setting any flag reruns the
 * check, so the message tracks the flags without further calls. The class also holds wizard
 * display values and three commands that derived classes assign. Helpers build a timestamped mail
 * subject and file name from a serial number, and a close-confirmation dialog that is also
 * published through a bindable property.
 */
using Acr.UserDialogs;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using Humanizer;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using ReactiveUI;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Configuration.Pumps
{
    /// <summary>
    /// Meant to be derived from: the command setters are protected and the check and helper methods
    /// are virtual, so subclasses can wire commands and extend the validation.
    /// </summary>
    public class BasePumpConfigurationForm2SystemDescriptionPageViewModel : ViewModelBase
    {
        /// <summary>
        /// This class never raises any of the seven error flags itself; they are only changed
        /// through the public setters below.
        /// </summary>
        private bool _systemNameHasError;
        private bool _groupNameHasError;
        private bool _systemAddressHasError;
        private bool _contactNameHasError;
        private bool _phoneHasError;
        private bool _emailHasError;
        private bool _remarksHasError;
        /// <summary>
        /// Defaults the view shows until something assigns other values; the right-hand footer
        /// label starts as the finish text.
        /// </summary>
        private string _wizardTitle = AppResources.PumpConfiguration_ModulA_Title;
        private int _wizardStepNumber = 2;
        private string _wizardFooterLeftLabel = AppResources.InitialStartup_Wizard_Back;
        private string _wizardFooterRightLabel = AppResources.InitialStartup_Wizard_Finish;
        private string _wizardErrorMessage;
        private bool _wizardErrorMessageVisibility;
        /// <summary>
        /// Unlike the other defaults, this is a literal key rather than a localized resource text.
        /// </summary>
        private string _helpResourceKey = "PumpConfiguration.SystemDescription.Help";
        private DialogAlert _dialogAlert;

        #region -- Public properties --

        public bool SystemNameHasError
        {
            get { return _systemNameHasError; }
            set
            {
                // SetProperty runs first so the check reads the new value; the check runs on every
                // set, even when the value did not change.
                SetProperty(ref _systemNameHasError, value);
                PlausibilityCheck();
            }
        }

        public bool GroupNameHasError
        {
            get { return _groupNameHasError; }
            set
            {
                SetProperty(ref _groupNameHasError, value);
                PlausibilityCheck();
            }
        }

        public bool SystemAddressHasError
        {
            get { return _systemAddressHasError; }
            set
            {
                SetProperty(ref _systemAddressHasError, value);
                PlausibilityCheck();
            }
        }

        public bool ContactNameHasError
        {
            get { return _contactNameHasError; }
            set
            {
                SetProperty(ref _contactNameHasError, value);
                PlausibilityCheck();
            }
        }

        public bool PhoneHasError 
        {
            get { return _phoneHasError; }
            set
            {
                SetProperty(ref _phoneHasError, value);
                PlausibilityCheck();
            }
        }

        public bool EmailHasError
        {
            get { return _emailHasError; }
            set
            {
                SetProperty(ref _emailHasError, value);
                PlausibilityCheck();
            }
        } 

        public bool RemarksHasError
        {
            get { return _remarksHasError; }
            set
            {
                SetProperty(ref _remarksHasError, value);
                PlausibilityCheck();
            }
        }


        #region -- Wizard Props --

        public string WizardTitle
        {
            get { return _wizardTitle; }
            set { SetProperty(ref _wizardTitle, value); }
        }

        public int WizardStepNumber
        {
            get { return _wizardStepNumber; }
            set { SetProperty(ref _wizardStepNumber, value); }
        }

        public string WizardFooterLeftLabel
        {
            get { return _wizardFooterLeftLabel; }
            set { SetProperty(ref _wizardFooterLeftLabel, value); }
        }

        public string WizardFooterRightLabel
        {
            get { return _wizardFooterRightLabel; }
            set { SetProperty(ref _wizardFooterRightLabel, value); }
        }

        public string WizardErrorMessage
        {
            get { return _wizardErrorMessage; }
            set { SetProperty(ref _wizardErrorMessage, value); }
        }

        public bool WizardErrorMessageVisibility
        {
            get { return _wizardErrorMessageVisibility; }
            set { SetProperty(ref _wizardErrorMessageVisibility, value); }
        }

        public string HelpResourceKey
        {
            get { return _helpResourceKey; }
            set { SetProperty(ref _helpResourceKey, value); }
        }

        public DialogAlert DialogAlert
        {
            get { return _dialogAlert; }
            set {SetProperty(ref _dialogAlert, value);}
        }

        /// <summary>
        /// The constructor assigns none of these, so each stays null until a derived class sets it.
        /// </summary>
        public AsyncCommand WizardCloseCommand { get; protected set; }
        public AsyncCommand WizardLeftButtonCommand { get; protected set; }
        public AsyncCommand WizardRightButtonCommand { get; protected set; }


        #endregion

        #endregion

        public BasePumpConfigurationForm2SystemDescriptionPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IPopupNavigation popupNavigation,
            IFileService fileService
        ) : base(navigationService, navigationHelperService, appCenterService,
            userDialogs, popupNavigation, fileService) {
        }

        #region -- Public helper methods --

        /// <summary>
        /// Clearing before re-evaluating means that once the last flag returns to false, the
        /// message is emptied and hidden with no separate clear step.
        /// </summary>
        protected virtual void PlausibilityCheck()
        {
            //Reset
            WizardErrorMessage = string.Empty;
            WizardErrorMessageVisibility = false;

            if (PlausibilityCheckFailed(out string messsageError))
            {
                WizardErrorMessage = messsageError;
                WizardErrorMessageVisibility = true;
            }
        }

        /// <summary>
        /// Ors all seven flags, so any one raised flag fails the whole page. For example, with only
        /// EmailHasError true it returns true and fills the message; with every flag false it
        /// returns false and leaves the message empty.
        /// </summary>
        public virtual bool PlausibilityCheckFailed(out string errorMessage)
        {
            errorMessage = string.Empty;

            var checkResult =
                SystemNameHasError ||
                GroupNameHasError ||
                SystemAddressHasError ||
                ContactNameHasError ||
                PhoneHasError ||
                EmailHasError ||
                RemarksHasError;

            if(checkResult)
            {
                // The same text is used whichever field failed, so it does not name the offending
                // field.
                errorMessage = AppResources.PumpConfiguration_Error_Message_Entry_Limit_200;
            }

            return checkResult;

        }

        /// <summary>
        /// Returns the serial number, an underscore and a 14-digit timestamp in the order year,
        /// month, day, hour, minute, second; the file name is the same text plus the extension. For
        /// serial "P7", the subject is "P7_" followed by those 14 digits.
        /// </summary>
        protected virtual (string mailSubject, string binFileName) GetEmailSubject(string serialNumber)
        {
            // Read once so the subject and the file name always carry the same timestamp, even if
            // the second ticks over between the two formats.
            var xt = DateTime.Now;

            var mailSubject = $"{serialNumber}_{xt.ToString("yyyyMMddhhmmss")}";
            var binFileName = $"{serialNumber}_{xt.ToString("yyyyMMddhhmmss")}.txt";

            return (mailSubject, binFileName);
        }

        /// <summary>
        /// Only the confirm button receives a command from the caller; the back button gets text
        /// but no command here.
        /// </summary>
        protected virtual DialogAlert GetWizardCloseDisplayAlert(AsyncCommand rightButtonCommand)
        {
            var closeDialog = new DialogAlert 
            { 
                LeftButtonText = AppResources.PumpConfiguration_Wizard_Popup_Close_Back,
                RightButtonText = AppResources.PumpConfiguration_Wizard_Popup_Close_Confirm,
                ContentText = AppResources.InitialStartup_Wizard_Popup_Close_Content,
                Title = AppResources.PumpConfiguration_Wizard_Popup_Close_Title,
                RightButtonCommand = rightButtonCommand
            };

            // Besides returning the dialog, this stores it in the bindable DialogAlert property,
            // so a view bound to it receives the new dialog as a side effect of the call.
            DialogAlert = closeDialog;

            return closeDialog;
            
        }

        #endregion
    }
}
