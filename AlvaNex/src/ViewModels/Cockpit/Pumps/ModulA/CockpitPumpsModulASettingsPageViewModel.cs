/*
 * Backs a ModulA pump settings page: it turns a root model that arrives through navigation into a
 * settings model and sends button actions to the rest of the app through Prism's event aggregator.
 * The confirm-alarm button works as a pair of commands, one for press and one for release. Each
 * sets the local flag and publishes a send model with the matching value. The wizard command
 * publishes an event with no payload. Nothing is sent to the pump directly here; subscribers of
 * these events handle that.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Events;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Cockpit.Pumps.ModulA
{
    public class CockpitPumpsModulASettingsPageViewModel : ViewModelBase
    {
        private readonly IServiceEntityMapper _serviceEntityMapper;

        private CockpitPumpsModulASettingsModel _settingsModel;

        public CockpitPumpsModulASettingsPageViewModel(INavigationService navigationService, 
                                                       INavigationHelperService navigationHelperService, 
                                                       IAppCenterCustomService appCenterService, 
                                                       IUserDialogs userDialogs,
                                                       IEventAggregator eventAggregator,
                                                       IServiceEntityMapper serviceEntityMapper) :
                                                            base(navigationService,
                                                                 navigationHelperService,
                                                                 appCenterService,
                                                                 userDialogs,
                                                                 eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;

            // Neither command can run again while its own earlier run is still active. Press and
            // release are separate commands, so a release can run while a press is still
            // finishing.
            ConfirmAlarmPressed = new AsyncCommand(OnConfirmAlarmPressed, allowsMultipleExecutions: false);
            ConfirmAlarmReleased = new AsyncCommand(OnConfirmAlarmReleased, allowsMultipleExecutions: false);

            ConfigurationWizard = new AsyncCommand(OnConfigurationWizard, allowsMultipleExecutions: false);
        }

        public CockpitPumpsModulASettingsModel SettingsModel
        {
            get => _settingsModel;
            set => SetProperty(ref _settingsModel, value);
        }

        #region -- Public properties --
        public AsyncCommand ConfirmAlarmPressed { get; }
        public AsyncCommand ConfirmAlarmReleased { get; }
        public AsyncCommand ConfigurationWizard { get; }
        #endregion

        #region -- Public helper methods --
        /// <summary>
        /// Assigning the mapped result replaces the whole SettingsModel rather than merging values
        /// into the old one.
        /// </summary>
        private void SetSettingsModel(CockpitPumpsModulARootModel model)
        {
            SettingsModel = _serviceEntityMapper.Map<CockpitPumpsModulASettingsModel>(model);
        }
        #endregion

        #region -- Private helper methods --     

        /// <summary>
        /// Press half of the momentary confirm: the flag is set locally first, then parameter
        /// CmdSystemConfirmAlarm is published with the true value cast to int. The release command
        /// later publishes the false value for the same parameter.
        /// </summary>
        private async Task OnConfirmAlarmPressed()
        {
            try
            {
                SettingsModel.CmdSystemConfirmAlarm = true;
                
                var cockpitPumpModulAButtonSendModel = new CockpitPumpModulAButtonSendModel
                {
                    ParameterId = ExternalPumpModulAParameterIdValue.CmdSystemConfirmAlarm,
                    Value = (int)ParametersBoolValue.True,
                };

                EventAggregator.GetEvent<CockpitPumpModulAButtonSendEvent>()
                               .Publish(cockpitPumpModulAButtonSendModel);
            }
            catch (Exception ex)
            {
                // Any exception is shown in an alert with the close-button text instead of
                // propagating out of the command.
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
            }
        }
        private async Task OnConfirmAlarmReleased()
        {
            try
            {
                // Mirror of the press: it clears the flag and publishes the same parameter with
                // the false value, so a press followed by a release sends true and then false.
                SettingsModel.CmdSystemConfirmAlarm = false;
                
                var cockpitPumpModulAButtonSendModel = new CockpitPumpModulAButtonSendModel
                {   
                    ParameterId = ExternalPumpModulAParameterIdValue.CmdSystemConfirmAlarm,
                    Value = (int)ParametersBoolValue.False,
                };
                
                EventAggregator.GetEvent<CockpitPumpModulAButtonSendEvent>()
                               .Publish(cockpitPumpModulAButtonSendModel);
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
            }
        }

        private async Task OnConfigurationWizard()
        {
            try
            {
                // The event carries no payload; starting the configuration wizard is left to its
                // subscribers.
                EventAggregator.GetEvent<PumpConfigurationEvent>().Publish();
            }
            catch (Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, null, AppResources.Alert_Message_Control_Close);
            }
        }
        #endregion       

        #region -- Overrides --
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without this key the page keeps whatever SettingsModel it had before, which is null
            // on a first visit.
            if (parameters.ContainsKey("CockpitPumpsModulARootModel"))
            {
                var model = parameters.GetValue<CockpitPumpsModulARootModel>("CockpitPumpsModulARootModel");
                SetSettingsModel(model);
            }
        }
        #endregion
    }
}
