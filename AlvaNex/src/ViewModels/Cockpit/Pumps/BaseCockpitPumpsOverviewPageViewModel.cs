/*
 * Holds the display state of a pump overview page: control type and its icon, system status, type
 * of operation, failure code, indicator colour and nominal value unit. Each of these is a bindable
 * property that raises change notification through SetProperty. Derived view models call
 * SetSystemParameters to set the humanized labels and the icon, and SetSystemStatus to switch
 * between the good and failure states. On failure, SetSystemStatus also fills the failure help
 * text from a LogHelpTextAttribute on the status enum member. The commands and SetParameterEvent
 * have protected setters and are not assigned here, so subclasses must create them.
 */
using Acr.UserDialogs;
using AlvaNex.Common.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using AlvaNex.CustomControls;
using Prism.Navigation;
using AlvaNex.Common.Utilities.Abstractions;
using Prism.Events;
using AlvaNex.Common.Enum;
using Prism.Commands;
using Humanizer;
using System.Reflection;
using AlvaNex.Common.Utilities;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using Xamarin.Essentials;
using AlvaNex.Services;
using Rg.Plugins.Popup.Contracts;
using AlvaNex.Entities.External;
using AlvaNex.Common.Enum.Pumps;

namespace AlvaNex.ViewModels.Cockpit.Pumps
{
    public class BaseCockpitPumpsOverviewPageViewModel : ViewModelBase
    {
        #region fields
        private bool _isSystemStatusFail;
        private string _systemStatusMessage;
        private string _failureCode;
        private bool _failureCodeHasHelpText;
        /// <summary>
        /// Start values let the page show readable labels before the first real status arrives:
        /// constant pressure with its icon, good status, manual operation, a red indicator and
        /// metres.
        /// </summary>
        private string _selectedControlType = PumpControlTypeValue.ConstantPressure.Humanize();
        private string _selectedControlTypeIcon = "ic_constant_pressure";
        private string _selectedSystemStatus = PumpSystemStatusValue.Good.Humanize();
        private string _selectedTypeOfOperation = PumpTypeOfOperationValue.Manual.Humanize();
        private Color _indicatorColor = Color.Red;
        private string _nominalValueUnit = AppResources.Label_UnitOfMeasurement_Meter;
        #endregion

        #region constructor
        public BaseCockpitPumpsOverviewPageViewModel(
            INavigationService navigationService
            , INavigationHelperService navigationHelperService
            , IAppCenterCustomService appCenterService
            , IUserDialogs userDialogs
            , IEventAggregator eventAggregator
            ) : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
        }
        #endregion

        #region action properties
        /// <summary>
        /// Callback that takes a parameter list; it is null until a derived class assigns it.
        /// </summary>
        public Action<List<ParameterTExternalEntity>> SetParameterEvent { get; protected set; }
        #endregion

        #region binding properties
        public virtual string SelectedControlType
        {
            get => _selectedControlType;
            set => SetProperty(ref _selectedControlType, value);
        }

        public virtual string SelectedControlTypeIcon
        {
            get => _selectedControlTypeIcon;
            set => SetProperty(ref _selectedControlTypeIcon, value);
        }

        public virtual string SelectedSystemStatus
        {
            get => _selectedSystemStatus;
            set => SetProperty(ref _selectedSystemStatus, value);
        }

        public virtual string SelectedTypeOfOperation
        {
            get => _selectedTypeOfOperation;
            set => SetProperty(ref _selectedTypeOfOperation, value);
        }

        public virtual bool IsSystemStatusFail
        {
            get => _isSystemStatusFail;
            set => SetProperty(ref _isSystemStatusFail, value);
        }

        public virtual string SystemStatusMessage
        {
            get => _systemStatusMessage;
            set => SetProperty(ref _systemStatusMessage, value);
        }

        public virtual string FailureCode
        {
            get => _failureCode;
            set => SetProperty(ref _failureCode, value);
        }

        public virtual bool FailureCodeHasHelpText
        {
            get => _failureCodeHasHelpText;
            set => SetProperty(ref _failureCodeHasHelpText, value);
        }

        public virtual Color IndicatorColor
        {
            get => _indicatorColor;
            set => SetProperty(ref _indicatorColor, value);
        }

        public virtual string NominalValueUnit
        {
            get
            {
                return _nominalValueUnit;
            }
            set
            {
                SetProperty(ref _nominalValueUnit, value);
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// These commands are null until a subclass sets them, so a bound control has no action
        /// before then.
        /// </summary>
        public AsyncCommand ConfirmAlarmPressed { get; protected set; }
        public AsyncCommand ConfirmAlarmReleased { get; protected set; }
        public AsyncCommand ViewFailureCodeHelpTextCommand { get; protected set; }
        #endregion

        #region failure code help text properties
        /// <summary>
        /// These are plain auto-properties and raise no PropertyChanged. SetSystemStatus assigns
        /// them before FailureCodeHasHelpText, which is the notified value a view can react to.
        /// </summary>
        public virtual string FailureCodeTitle { get; protected set; }
        public virtual string FailureCodeMeasure { get; protected set; }
        public virtual string FailureCodeCause { get; protected set; }
        #endregion

        #region protected helpers
        /// <summary>
        /// The help text is cleared first so that text from an earlier failure never survives a
        /// status change. Any value other than Good counts as a failure.
        /// </summary>
        protected virtual void SetSystemStatus(PumpSystemStatusValue pumpSystemStatus)
        {
            FailureCodeHasHelpText = false;
            FailureCodeTitle = string.Empty;
            FailureCodeMeasure = string.Empty;
            FailureCodeCause = string.Empty;

            IsSystemStatusFail = pumpSystemStatus != PumpSystemStatusValue.Good;

            if (IsSystemStatusFail)
            {
                SystemStatusMessage = AppResources.CockpitControlUnitStatusPage_Label_Status_FailureCode;
                // Reflection looks up the enum member by its name. A value that is not defined in
                // the enum, such as a cast integer, prints as digits, so GetMember returns an
                // empty array and FailureCodeHasHelpText stays false.
                MemberInfo[] memInfo = pumpSystemStatus.GetType().GetMember(pumpSystemStatus.ToString());

                if (memInfo.Any())
                {
                    // Passing false means only an attribute placed directly on this member is
                    // found.
                    var attributes = memInfo[0].GetCustomAttributes(typeof(LogHelpTextAttribute), false);

                    if (attributes.Any())
                    {
                        var attribute = (LogHelpTextAttribute)attributes.FirstOrDefault();
                        // Each property stores a resource key, and GetTranslation turns that key
                        // into the displayed text.
                        FailureCodeTitle = attribute?.GetTranslation(attribute.TitleResource);
                        FailureCodeMeasure = attribute?.GetTranslation(attribute.MeasureResource);
                        FailureCodeCause = attribute?.GetTranslation(attribute.CauseResource);
                        FailureCodeHasHelpText = true;
                    }
                }

                // The failure code shows the humanized enum name, whether or not help text was
                // found.
                FailureCode = pumpSystemStatus.Humanize();
            }

            else
            {
                // In the good branch the help text fields were already cleared at the top, so only
                // the message and the code need resetting.
                SystemStatusMessage = AppResources.CockpitControlUnitStatusPage_Label_Status_Good;
                FailureCode = string.Empty;
            }
        }

        /// <summary>
        /// The status label is upper-cased after humanizing. For example, Good without a
        /// description attribute humanizes to "Good" and is shown as "GOOD". The control type and
        /// operation labels keep Humanizer's casing.
        /// </summary>
        protected virtual void SetSystemParameters(PumpSystemStatusValue pumpSystemStatus
            , PumpControlTypeValue pumpControlType
            , PumpTypeOfOperationValue pumpTypeOfOperation)
        {
            SelectedSystemStatus = pumpSystemStatus.Humanize().ToUpper();
            SelectedControlType = pumpControlType.Humanize();
            // The icon goes through the virtual SetControlTypeIcon, so a subclass override changes
            // the mapping that is used here.
            SetControlTypeIcon(pumpControlType);
            SelectedTypeOfOperation = pumpTypeOfOperation.Humanize();
        }

        /// <summary>
        /// Control types not listed here keep the previous icon, because there is no default
        /// branch. ConstantSpeed shows the constant speed icon.
        /// </summary>
        public virtual void SetControlTypeIcon(PumpControlTypeValue type)
        {
            switch (type)
            {
                case PumpControlTypeValue.ConstantPressure:
                    SelectedControlTypeIcon = "ic_constant_pressure";
                    break;
                case PumpControlTypeValue.ProportionalPressure:
                    SelectedControlTypeIcon = "ic_proportional_pressure";
                    break;
                case PumpControlTypeValue.ConstantSpeed:
                    SelectedControlTypeIcon = "ic_constant_speed";
                    break;
            }
        }
        #endregion
    }
}
