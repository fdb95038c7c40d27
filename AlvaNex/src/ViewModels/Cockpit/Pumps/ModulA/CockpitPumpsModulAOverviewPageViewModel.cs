/*
 * Backs the ModulA pump overview page. A root model arrives either as the
 * "CockpitPumpsModulARootModel" navigation parameter or through SetOverviewModelEvent; it is
 * mapped into OverviewModel, which then feeds the base class's status and parameter display.
 * Parameter lists arrive through SetParameterEvent and set the unit shown beside the nominal
 * value. That step reads OverviewModel.ControlType, so a root model must be mapped before any
 * parameters come in. The confirm-alarm commands act as a hold button: pressing publishes the
 * confirm-alarm parameter with value 1 and turns the indicator green, and releasing publishes 0
 * and turns it red.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.CustomControls;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.External;
using AlvaNex.ItemModels;
using AlvaNex.Events;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Resources.HelpViews;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Rg.Plugins.Popup.Contracts;

namespace AlvaNex.ViewModels.Cockpit.Pumps.ModulA
{
    public class CockpitPumpsModulAOverviewPageViewModel : BaseCockpitPumpsOverviewPageViewModel
    {
        private readonly IServiceEntityMapper _serviceEntityMapper;
        private readonly IConfigurationPumpModulAManager _configurationPumpModulAManager;
        private readonly IPopupNavigation _popupNavigation;
        /// <summary>
        /// Holds the latest mapped overview and stays null until the first root model arrives,
        /// which is why SetSystemParameters checks it before use.
        /// </summary>
        private CockpitPumpsModulAOverviewModel _cockpitPumpsModulAOverviewModel;

        public CockpitPumpsModulAOverviewPageViewModel(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IEventAggregator eventAggregator, IServiceEntityMapper serviceEntityMapper, IConfigurationPumpModulAManager configurationPumpModulAManager, IPopupNavigation popupNavigation)
                : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;
            _configurationPumpModulAManager = configurationPumpModulAManager;
            _popupNavigation = popupNavigation;

            // Hands the private update methods out as delegates, so whoever holds them can push
            // new root models and parameter lists into this page.
            SetOverviewModelEvent = SetOverviewModel;
            SetParameterEvent = SetParameters;

            // With allowsMultipleExecutions false, a command cannot start again while its previous
            // run is still in progress, so repeated taps do not overlap.
            ConfirmAlarmPressed = new AsyncCommand(OnConfirmAlarmPressed, allowsMultipleExecutions: false);
            ConfirmAlarmReleased = new AsyncCommand(OnConfirmAlarmReleased, allowsMultipleExecutions: false);
            ViewFailureCodeHelpTextCommand = new AsyncCommand(OnViewFailureCodeHelpText, allowsMultipleExecutions: false);
        }

        public Action<CockpitPumpsModulARootModel> SetOverviewModelEvent { get; private set; }

        public CockpitPumpsModulAOverviewModel OverviewModel
        {
            get => _cockpitPumpsModulAOverviewModel;
            set => SetProperty(ref _cockpitPumpsModulAOverviewModel, value);
        }

        private async Task OnConfirmAlarmPressed()
        {
            try
            {
                IndicatorColor = Color.Green;

                var para = new CockpitPumpModulAButtonSendModel
                {
                    ParameterId = ExternalPumpModulAParameterIdValue.CmdSystemConfirmAlarm,
                    Value = 1,
                };
                EventAggregator.GetEvent<CockpitPumpModulAButtonSendEvent>().Publish(para);
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
                // After the alert and the log line, the exception is rethrown, so the failure
                // still reaches the command that ran this handler.
                throw;
            }
        }

        private async Task OnConfirmAlarmReleased()
        {
            try
            {
                IndicatorColor = Color.Red;

                var para = new CockpitPumpModulAButtonSendModel
                {
                    ParameterId = ExternalPumpModulAParameterIdValue.CmdSystemConfirmAlarm,
                    Value = 0,
                };
                EventAggregator.GetEvent<CockpitPumpModulAButtonSendEvent>().Publish(para);
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
                throw;
            }
        }

        private async Task OnViewFailureCodeHelpText()
        {
            // The help popup opens only when the current failure code has help text and no popup
            // is already on the stack, so repeated taps cannot pile up overlays.
            if (FailureCodeHasHelpText && !_popupNavigation.PopupStack.Any())
            {
                var info = new DialogInformationOverlay { Title = FailureCodeTitle };
                var view = new LogAlarmWarningItemHelp();
                // The help view's labels are found by name, so renaming them in
                // LogAlarmWarningItemHelp breaks these lookups.
                view.FindByName<Label>("lblCauseMessage").Text = FailureCodeCause;
                view.FindByName<Label>("lblMeasureMessage").Text = FailureCodeMeasure;

                info.View = view;
                await _popupNavigation.PushAsync(info);
            }
        }

        private void SetOverviewModel(CockpitPumpsModulARootModel model)
        {
            // Replaces the whole overview model on every root model and then recomputes the base
            // status and parameter display from the new instance.
            OverviewModel = _serviceEntityMapper.Map<CockpitPumpsModulAOverviewModel>(model);
            
            SetSystemStatus();
            SetSystemParameters();
        }

        private void SetParameters(System.Collections.Generic.List<ParameterTExternalEntity> parameter)
        {
            // The unit is read from the passed parameter list, not from the overview model. For
            // example, ControlType ConstantSpeed shows the percent label, and any other control
            // type shows this NominalValue unit.
            var unit = _configurationPumpModulAManager.GetUnit(ExternalPumpModulAParameterIdValue.NominalValue, parameter);

            NominalValueUnit = OverviewModel.ControlType == PumpControlTypeValue.ConstantSpeed
                ? AppResources.Label_UnitOfMeasurement_Percent
                : unit;
        }

        public void SetSystemStatus() => base.SetSystemStatus(OverviewModel.SystemStatus);

        public void SetSystemParameters()
        {
            // Does nothing until a root model has been mapped.
            if (OverviewModel != null)
            {
                SetSystemParameters(
                    OverviewModel.SystemStatus,
                    OverviewModel.ControlType,
                    OverviewModel.TypeOfOperation);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // A navigation without this key leaves the current OverviewModel unchanged.
            if (parameters.ContainsKey("CockpitPumpsModulARootModel"))
            {
                var model = parameters.GetValue<CockpitPumpsModulARootModel>("CockpitPumpsModulARootModel");

                SetOverviewModel(model);
            }
        }
    }
}
