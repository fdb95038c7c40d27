/*
 * Drives the VariAE pump cockpit overview page. It receives a pump root model on navigation or
 * through the SetOverviewModelEvent delegate, and stores the mapper's result as OverviewModel.
 * From that model it derives the system status and parameter display through the base class.
 * Parameter lists passed to SetParameterEvent decide only the unit shown for the nominal value.
 * The confirm-alarm button publishes a press and release pair of CmdSystemConfirmAlarm values on
 * the event aggregator and switches the indicator color, while the failure-code command opens a
 * help popup with the cause and measure text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;
using AlvaNex.Common.PageModels.Cockpit.Pump;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Resources.HelpViews;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Cockpit.Pumps.VariAE
{
    public class CockpitPumpsVariAEOverviewPageViewModel : BaseCockpitPumpsOverviewPageViewModel
    {
        /// <summary>
        /// Turns the incoming root model into the instance held by OverviewModel.
        /// </summary>
        private readonly IServiceEntityMapper _serviceEntityMapper;
        /// <summary>
        /// Supplies the unit of the NominalValue parameter from a parameter list.
        /// </summary>
        private readonly IConfigurationPumpVariAManager _configurationPumpVariAManager;
        /// <summary>
        /// Its PopupStack is checked so that only one help popup is opened at a time.
        /// </summary>
        private readonly IPopupNavigation _popupNavigation;

        private CockpitPumpRootModel _cockpitPumpRootModel;
        private DialogInformationOverlay _dialogInformationOverlay;

        public CockpitPumpsVariAEOverviewPageViewModel(INavigationService navigationService,
                                                       INavigationHelperService navigationHelperService,
                                                       IAppCenterCustomService appCenterService,
                                                       IUserDialogs userDialogs,
                                                       IEventAggregator eventAggregator,
                                                       IServiceEntityMapper serviceEntityMapper,
                                                       IConfigurationPumpVariAManager configurationPumpVariAManager,
                                                       IPopupNavigation popupNavigation) : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;
            _configurationPumpVariAManager = configurationPumpVariAManager;
            _popupNavigation = popupNavigation;

            // Exposes the private handlers as delegates, so callers holding them can push a new
            // overview model or parameter list into this page without calling the methods
            // directly.
            SetOverviewModelEvent = SetOverviewModel;
            SetParameterEvent = SetParameters;

            // Separate commands for press and release let the view send 1 and then 0 for the same
            // alarm-confirm parameter.
            ConfirmAlarmPressed = new AsyncCommand(OnConfirmAlarmPressed);
            ConfirmAlarmReleased = new AsyncCommand(OnConfirmAlarmReleased);
            ViewFailureCodeHelpTextCommand = new AsyncCommand(OnViewFailureCodeHelpText);
        }

        public Action<CockpitPumpsVariAERootModel> SetOverviewModelEvent { get; private set; }

        public CockpitPumpRootModel OverviewModel
        {
            get => _cockpitPumpRootModel;
            set => SetProperty(ref _cockpitPumpRootModel, value);
        }

        /// <summary>
        /// Pressing sends 1 for CmdSystemConfirmAlarm and releasing sends 0, so the pump sees the
        /// acknowledgement as a press and release pair; both must fire for the value to return to
        /// 0.
        /// </summary>
        private async Task OnConfirmAlarmPressed()
        {
            try
            {
                // Green marks the held state, and the release handler sets it back to red.
                IndicatorColor = Color.Green;
                EventAggregator.GetEvent<CockpitPumpVariAEButtonSendEvent>().Publish(new CockpitPumpVariAEButtonSendModel
                {
                    ParameterId = ExternalPumpVariAParameterIdValue.CmdSystemConfirmAlarm,
                    Value = 1
                });
            }
            catch (Exception exception)
            {
                // Any failure while publishing is shown to the user in an alert with a close
                // button, then written to the console.
                await UserDialogs.AlertAsync(exception.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(exception);
            }
        }

        private async Task OnConfirmAlarmReleased()
        {
            try
            {
                // Value 0 completes the acknowledgement that the press handler started.
                IndicatorColor = Color.Red;
                EventAggregator.GetEvent<CockpitPumpVariAEButtonSendEvent>().Publish(new CockpitPumpVariAEButtonSendModel
                {
                    ParameterId = ExternalPumpVariAParameterIdValue.CmdSystemConfirmAlarm,
                    Value = 0
                });
            }
            catch (Exception exception)
            {
                await UserDialogs.AlertAsync(exception.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(exception);
            }
        }

        public DialogInformationOverlay DialogInformationOverlay
        {
            get => _dialogInformationOverlay;
            set => SetProperty(ref _dialogInformationOverlay, value);
        }

        private async Task OnViewFailureCodeHelpText()
        {
            // Nothing opens when the current failure code has no help text or when any popup is
            // already shown, which keeps repeated taps from stacking overlays.
            if (FailureCodeHasHelpText && !_popupNavigation.PopupStack.Any())
            {
                DialogInformationOverlay = new DialogInformationOverlay
                {
                    Title = FailureCodeTitle
                };

                // The help view's labels are looked up by name, so renaming lblCauseMessage or
                // lblMeasureMessage in that view breaks these two lines.
                LogAlarmWarningItemHelp cockpitPumpsLogAlarmWarningItemHelp = new LogAlarmWarningItemHelp();
                cockpitPumpsLogAlarmWarningItemHelp.FindByName<Label>("lblCauseMessage").Text = FailureCodeCause;
                cockpitPumpsLogAlarmWarningItemHelp.FindByName<Label>("lblMeasureMessage").Text = FailureCodeMeasure;

                DialogInformationOverlay.View = cockpitPumpsLogAlarmWarningItemHelp;

                await _popupNavigation.PushAsync(DialogInformationOverlay);
            }
        }

        private void SetOverviewModel(CockpitPumpRootModel model)
        {
            // OverviewModel is assigned before the two calls below because both of them read it.
            OverviewModel = _serviceEntityMapper.Map<CockpitPumpRootModel>(model);
            SetSystemStatus();
            SetSystemParameters();
        }

        private void SetParameters(System.Collections.Generic.List<Entities.External.ParameterTExternalEntity> parameter)
        {
            string unit = _configurationPumpVariAManager.GetUnit(ExternalPumpVariAParameterIdValue.NominalValue, parameter);
            // In constant speed mode the nominal value is shown as a percentage; in every other
            // mode it uses the unit the manager reports for NominalValue.
            NominalValueUnit = OverviewModel.ControlType == PumpControlTypeValue.ConstantSpeed ? AppResources.Label_UnitOfMeasurement_Percent : unit;
        }

        public void SetSystemStatus()
        {
            // Passes only the status field of the current model to the base class overload.
            base.SetSystemStatus(OverviewModel.SystemStatus);
        }

        public void SetSystemParameters()
        {
            // Skipped while no overview model has been set.
            if (OverviewModel is { })
            {
                SetSystemParameters(OverviewModel.SystemStatus,
                                    OverviewModel.ControlType,
                                    OverviewModel.TypeOfOperation);
            }
        }

        #region -- Overrides --

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The base handler runs first. The model is replaced only when the navigation
            // parameters carry the CockpitPumpsVariAERootModel key, so navigating here without
            // that key keeps the current model.
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("CockpitPumpsVariAERootModel"))
            {
                CockpitPumpRootModel cockpitPumpRootModel = parameters.GetValue<CockpitPumpRootModel>("CockpitPumpsVariAERootModel");
                SetOverviewModel(cockpitPumpRootModel);
            }
        }
        #endregion
    }
}
