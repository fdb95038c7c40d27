/*
 * Backs the VariAE pump settings page: on navigation, the "CockpitPumpsVariAERootModel" parameter
 * is mapped into SettingsModel, which the page binds to. The confirm-alarm commands work as a
 * press-and-release pair. They set SettingsModel.CmdSystemConfirmAlarm to true or false and
 * publish the confirm-alarm parameter with value 1 on press and 0 on release. The wizard command
 * only raises PumpConfigurationEvent. Any error in a handler is shown in an alert and logged, and
 * the handler then returns normally.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Events;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using Prism.Events;
using Prism.Navigation;
using AlvaNex.ItemModels;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Cockpit.Pumps.VariAE
{
    public class CockpitPumpsVariAESettingsPageViewModel : ViewModelBase
    {
        private readonly IServiceEntityMapper _serviceEntityMapper;

        /// <summary>
        /// Null until SetSettingsModel runs with a root model; the alarm handlers write into it.
        /// </summary>
        private CockpitPumpsVariAESettingsModel _settingsModel = default;

        public CockpitPumpsVariAESettingsPageViewModel(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IEventAggregator eventAggregator, IServiceEntityMapper serviceEntityMapper)
                : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;

            // Each command is created with allowsMultipleExecutions false, so a new tap cannot
            // start it while a previous run is still in progress.
            ConfirmAlarmPressed = new AsyncCommand(OnConfirmAlarmPressed, allowsMultipleExecutions: false);
            ConfirmAlarmReleased = new AsyncCommand(OnConfirmAlarmReleased, allowsMultipleExecutions: false);
            ConfigurationWizard = new AsyncCommand(OnConfigurationWizard, allowsMultipleExecutions: false);
        }

        public CockpitPumpsVariAESettingsModel SettingsModel
        {
            get => _settingsModel;
            set => SetProperty(ref _settingsModel, value);
        }

        public AsyncCommand ConfirmAlarmPressed { get; }
        public AsyncCommand ConfirmAlarmReleased { get; }
        public AsyncCommand ConfigurationWizard { get; }

        /// <summary>
        /// Maps the whole root model into a fresh settings model each time. The method is public,
        /// so it can also be called outside navigation.
        /// </summary>
        public void SetSettingsModel(CockpitPumpsVariAERootModel model) =>
            SettingsModel = _serviceEntityMapper.Map<CockpitPumpsVariAESettingsModel>(model);

        private async Task OnConfirmAlarmPressed()
        {
            try
            {
                // The local flag is set before publishing, so it keeps its new value even if
                // publishing then fails.
                SettingsModel.CmdSystemConfirmAlarm = true;

                var para = new CockpitPumpVariAEButtonSendModel()
                {
                    ParameterId = ExternalPumpVariAParameterIdValue.CmdSystemConfirmAlarm,
                    Value = 1
                };
                EventAggregator.GetEvent<CockpitPumpVariAEButtonSendEvent>().Publish(para);
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                // The exception is not rethrown, so the command completes normally after the
                // alert.
                Console.WriteLine(e);
            }
        }

        private async Task OnConfirmAlarmReleased()
        {
            try
            {
                SettingsModel.CmdSystemConfirmAlarm = false;

                var para = new CockpitPumpVariAEButtonSendModel()
                {
                    ParameterId = ExternalPumpVariAParameterIdValue.CmdSystemConfirmAlarm,
                    Value = 0
                };
                EventAggregator.GetEvent<CockpitPumpVariAEButtonSendEvent>().Publish(para);
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        private async Task OnConfigurationWizard()
        {
            try
            {
                // Published without a payload, so subscribers receive no data about this pump from
                // the event itself.
                EventAggregator.GetEvent<PumpConfigurationEvent>().Publish();
            }
            catch (Exception e)
            {
                await UserDialogs.AlertAsync(e.Message, null, AppResources.Alert_Message_Control_Close);
                Console.WriteLine(e);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // A navigation without this key leaves the settings model as it was.
            if (parameters.ContainsKey("CockpitPumpsVariAERootModel"))
            {
                var model = parameters.GetValue<CockpitPumpsVariAERootModel>("CockpitPumpsVariAERootModel");

                SetSettingsModel(model);
            }
        }
    }
}
