/*
 * Backs the control-unit settings page. On navigation it maps a CockpitControlUnitRootModel,
 * passed under the key "CockpitControlUnitRootModel", into a CockpitControlUnitSettingsModel for
 * binding, and it exposes one command pair per device command. Each Pressed handler sets its
 * boolean on SettingsModel to true and publishes a CockpitControlUnitButtonSendEvent with the
 * matching parameter id and value 1; each Released handler sets the boolean false and publishes
 * value 0. The wizard command publishes a separate parameterless event. Every handler catches any
 * exception and shows its message in an alert.
 */
using Acr.UserDialogs;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Events;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using ExternalEnum = AlvaNex.Common.Enum.External;
using ItemModels = AlvaNex.ItemModels;
using Prism.Events;
using Prism.Navigation;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Cockpit.ControlUnit
{
    public class CockpitControlUnitSettingsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Turns the root model into the page's settings model; SetSettingsModel is the only method
        /// that uses it.
        /// </summary>
        private readonly IServiceEntityMapper _serviceEntityMapper;
        /// <summary>
        /// Stays null until OnNavigatedTo receives the root model or SetSettingsModel is called,
        /// and every Pressed and Released handler dereferences it.
        /// </summary>
        private CockpitControlUnitSettingsModel _settingsModel;

        /// <summary>
        /// Only the mapper is stored here; the other services go to ViewModelBase, whose
        /// EventAggregator and UserDialogs members the handlers use.
        /// </summary>
        public CockpitControlUnitSettingsPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IServiceEntityMapper serviceEntityMapper)
            : base(
                navigationService,
                navigationHelperService,
                appCenterService,
                userDialogs,
                eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;

            // Every command is created once here and exposed through a get-only property, so
            // bindings keep the same instances for the life of the view model.
            ConfirmAlarmPressed = new AsyncCommand(OnConfirmAlarmPressed);
            // With allowsMultipleExecutions false, the command reports that it cannot execute
            // while an earlier run is unfinished. Each handler finishes at once unless it awaits
            // an error alert, so in practice a second tap is blocked mainly while that alert is
            // open.
            ConfirmAlarmReleased = new AsyncCommand(OnConfirmAlarmReleased, allowsMultipleExecutions: false);

            ConfirmMaintenanceWarningPressed = new AsyncCommand(OnConfirmMaintenanceWarningPressed, allowsMultipleExecutions: false);
            ConfirmMaintenanceWarningReleased = new AsyncCommand(OnConfirmMaintenanceWarningReleased, allowsMultipleExecutions: false);

            TestAlarmRelayPressed = new AsyncCommand(OnTestAlarmRelayPressed, allowsMultipleExecutions: false);
            TestAlarmRelayReleased = new AsyncCommand(OnTestAlarmRelayReleased, allowsMultipleExecutions: false);

            TestCustomRelay0Pressed = new AsyncCommand(OnTestCustomRelay0Pressed, allowsMultipleExecutions: false);
            TestCustomRelay0Released = new AsyncCommand(OnTestCustomRelay0Released, allowsMultipleExecutions: false);

            TestCustomRelay1Pressed = new AsyncCommand(OnTestCustomRelay1Pressed, allowsMultipleExecutions: false);
            TestCustomRelay1Released = new AsyncCommand(OnTestCustomRelay1Released, allowsMultipleExecutions: false);

            TestCustomRelay2Pressed = new AsyncCommand(OnTestCustomRelay2Pressed, allowsMultipleExecutions: false);
            TestCustomRelay2Released = new AsyncCommand(OnTestCustomRelay2Released, allowsMultipleExecutions: false);

            TestAlarmHornPressed = new AsyncCommand(OnTestAlarmHornPressed, allowsMultipleExecutions: false);
            TestAlarmHornReleased = new AsyncCommand(OnTestAlarmHornReleased, allowsMultipleExecutions: false);

            TestAlarmBuzzerPressed = new AsyncCommand(OnTestAlarmBuzzerPressed, allowsMultipleExecutions: false);
            TestAlarmBuzzerReleased = new AsyncCommand(OnTestAlarmBuzzerReleased, allowsMultipleExecutions: false);

            ResetStatisticsPressed = new AsyncCommand(OnResetStatisticsPressed, allowsMultipleExecutions: false);
            ResetStatisticsReleased = new AsyncCommand(OnResetStatisticsReleased, allowsMultipleExecutions: false);

            ConfigurationWizard = new AsyncCommand(OnConfigurationWizard, allowsMultipleExecutions: false);
        }

        public CockpitControlUnitSettingsModel SettingsModel
        {
            get => _settingsModel;
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one. Its bool result is discarded because nothing here reads it.
            set => _ = SetProperty(ref _settingsModel, value);
        }

        public AsyncCommand ConfirmAlarmPressed { get; }
        public AsyncCommand ConfirmAlarmReleased { get; }

        public AsyncCommand ConfirmMaintenanceWarningPressed { get; }
        public AsyncCommand ConfirmMaintenanceWarningReleased { get; }

        public AsyncCommand TestAlarmRelayPressed { get; }
        public AsyncCommand TestAlarmRelayReleased { get; }

        public AsyncCommand TestCustomRelay0Pressed { get; }
        public AsyncCommand TestCustomRelay0Released { get; }

        public AsyncCommand TestCustomRelay1Pressed { get; }
        public AsyncCommand TestCustomRelay1Released { get; }

        public AsyncCommand TestCustomRelay2Pressed { get; }
        public AsyncCommand TestCustomRelay2Released { get; }

        public AsyncCommand TestAlarmHornPressed { get; }
        public AsyncCommand TestAlarmHornReleased { get; }

        public AsyncCommand TestAlarmBuzzerPressed { get; }
        public AsyncCommand TestAlarmBuzzerReleased { get; }

        public AsyncCommand ResetStatisticsPressed { get; }
        public AsyncCommand ResetStatisticsReleased { get; }

        public AsyncCommand ConfigurationWizard { get; }

        /// <summary>
        /// Replaces the whole settings model with a fresh mapping of the root model, so any flags
        /// set by earlier presses are overwritten with whatever the mapper produces.
        /// </summary>
        public void SetSettingsModel(CockpitControlUnitRootModel model)
        {
            SettingsModel = _serviceEntityMapper.Map<CockpitControlUnitSettingsModel>(model);
        }

        /// <summary>
        /// If SettingsModel is still null, the assignment below throws NullReferenceException:
        /// nothing is published and the exception message appears in the alert. The flag is set
        /// before publishing, so if publishing throws, the flag stays true.
        /// </summary>
        private async Task OnConfirmAlarmPressed()
        {
            try
            {
                SettingsModel.CmdSystemConfirmAlarm = true;
                // The value 1 pairs with the true flag above. The matching Released handler sends
                // 0 for the same parameter id.
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdSystemConfirmAlarm,
                    Value = 1,
                });
            }
            catch (System.Exception ex)
            {
                // The alert is awaited, so the command stays in progress until the user closes it.
                // The close-button text comes from the localized resources.
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// A press followed by a release publishes two events for CmdSystemConfirmAlarm, first with
        /// Value 1 and then with Value 0, and leaves the model flag false.
        /// </summary>
        private async Task OnConfirmAlarmReleased()
        {
            try
            {
                SettingsModel.CmdSystemConfirmAlarm = false;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdSystemConfirmAlarm,
                    Value = 0,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// The model flag is CmdSystemConfirmAlarmMaintenance while the parameter id is
        /// CmdSystemConfirmMaintenanceWarning. Both belong to this one button, so a rename has to
        /// update each of them.
        /// </summary>
        private async Task OnConfirmMaintenanceWarningPressed()
        {
            try
            {
                SettingsModel.CmdSystemConfirmAlarmMaintenance = true;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdSystemConfirmMaintenanceWarning,
                    Value = 1,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Clears the maintenance flag and sends 0 under CmdSystemConfirmMaintenanceWarning, which
        /// closes the press published by the handler above.
        /// </summary>
        private async Task OnConfirmMaintenanceWarningReleased()
        {
            try
            {
                SettingsModel.CmdSystemConfirmAlarmMaintenance = false;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdSystemConfirmMaintenanceWarning,
                    Value = 0,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// The model property is spelled CmdM2MTestAlarmRelay and the enum member
        /// CmdM2mTestAlarmRelay. They are separate names and must be kept in step by hand.
        /// </summary>
        private async Task OnTestAlarmRelayPressed()
        {
            try
            {
                SettingsModel.CmdM2MTestAlarmRelay = true;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdM2mTestAlarmRelay,
                    Value = 1,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// If SetSettingsModel replaced SettingsModel between press and release, the false flag is
        /// written to the new model rather than the one set true by the press.
        /// </summary>
        private async Task OnTestAlarmRelayReleased()
        {
            try
            {
                SettingsModel.CmdM2MTestAlarmRelay = false;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdM2mTestAlarmRelay,
                    Value = 0,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Custom relays 0, 1 and 2 follow the same pattern, each with its own flag and parameter
        /// id. Adding a relay needs a new property pair, a handler pair and constructor wiring.
        /// </summary>
        private async Task OnTestCustomRelay0Pressed()
        {
            try
            {
                SettingsModel.CmdM2MTestCustomRelay0 = true;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdM2mTestCustomRelay0,
                    Value = 1,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Publishes Value 0 under CmdM2mTestCustomRelay0 even if no press was sent first, because
        /// nothing tracks whether a press happened.
        /// </summary>
        private async Task OnTestCustomRelay0Released()
        {
            try
            {
                SettingsModel.CmdM2MTestCustomRelay0 = false;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdM2mTestCustomRelay0,
                    Value = 0,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Same steps as relay 0, but using the CmdM2MTestCustomRelay1 flag and the
        /// CmdM2mTestCustomRelay1 id.
        /// </summary>
        private async Task OnTestCustomRelay1Pressed()
        {
            try
            {
                SettingsModel.CmdM2MTestCustomRelay1 = true;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdM2mTestCustomRelay1,
                    Value = 1,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// No await comes before the publish, so this returns a completed task unless an error
        /// alert is shown.
        /// </summary>
        private async Task OnTestCustomRelay1Released()
        {
            try
            {
                SettingsModel.CmdM2MTestCustomRelay1 = false;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdM2mTestCustomRelay1,
                    Value = 0,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Same steps as relay 0, but using the CmdM2MTestCustomRelay2 flag and the
        /// CmdM2mTestCustomRelay2 id.
        /// </summary>
        private async Task OnTestCustomRelay2Pressed()
        {
            try
            {
                SettingsModel.CmdM2MTestCustomRelay2 = true;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdM2mTestCustomRelay2,
                    Value = 1,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Sends 0 for CmdM2mTestCustomRelay2 and clears its flag, which ends the relay 2 press.
        /// </summary>
        private async Task OnTestCustomRelay2Released()
        {
            try
            {
                SettingsModel.CmdM2MTestCustomRelay2 = false;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdM2mTestCustomRelay2,
                    Value = 0,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// The horn and buzzer tests use Hmi-prefixed flags and ids instead of the M2m ones;
        /// otherwise they follow the same press-and-release pattern as the relay tests.
        /// </summary>
        private async Task OnTestAlarmHornPressed()
        {
            try
            {
                SettingsModel.CmdHmiTestAlarmHorn = true;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdHmiTestAlarmHorn,
                    Value = 1,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Clears the horn flag and sends 0 for CmdHmiTestAlarmHorn.
        /// </summary>
        private async Task OnTestAlarmHornReleased()
        {
            try
            {
                SettingsModel.CmdHmiTestAlarmHorn = false;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdHmiTestAlarmHorn,
                    Value = 0,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Sets the buzzer flag and sends 1 for CmdHmiTestAlarmBuzzer.
        /// </summary>
        private async Task OnTestAlarmBuzzerPressed()
        {
            try
            {
                SettingsModel.CmdHmiTestAlarmBuzzer = true;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdHmiTestAlarmBuzzer,
                    Value = 1,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Clears the buzzer flag and sends 0 for CmdHmiTestAlarmBuzzer.
        /// </summary>
        private async Task OnTestAlarmBuzzerReleased()
        {
            try
            {
                SettingsModel.CmdHmiTestAlarmBuzzer = false;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdHmiTestAlarmBuzzer,
                    Value = 0,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Resetting statistics is also sent as a press and a release, value 1 and then value 0,
        /// rather than as a single event.
        /// </summary>
        private async Task OnResetStatisticsPressed()
        {
            try
            {
                SettingsModel.CmdStatisticReset = true;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdStatisticReset,
                    Value = 1,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Clears CmdStatisticReset and sends 0, which ends the reset press.
        /// </summary>
        private async Task OnResetStatisticsReleased()
        {
            try
            {
                SettingsModel.CmdStatisticReset = false;
                EventAggregator.GetEvent<CockpitControlUnitButtonSendEvent>().Publish(new ItemModels.CockpitControlUnitButtonSendModel()
                {
                    ParameterId = ExternalEnum.ExternalControlUnitParameterIdValue.CmdStatisticReset,
                    Value = 0,
                });
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        /// <summary>
        /// Publishes the parameterless CockpitControlUnitToGoConfigurationEvent rather than
        /// navigating itself. It touches no SettingsModel flag, so unlike the button handlers it
        /// does not fail before the settings model is set.
        /// </summary>
        private async Task OnConfigurationWizard()
        {
            try
            {
                EventAggregator.GetEvent<CockpitControlUnitToGoConfigurationEvent>().Publish();
            }
            catch (System.Exception ex)
            {
                await UserDialogs.AlertAsync(ex.Message, okText: AppResources.Alert_Message_Control_Close);
            }
        }

        #region -- Overrides --

        /// <summary>
        /// Runs the base handling first and then loads settings only when the root model was
        /// passed. Without that key, SettingsModel keeps its previous value, which is null on a
        /// first visit.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("CockpitControlUnitRootModel"))
            {
                var controuUnitRootModel = parameters.GetValue<CockpitControlUnitRootModel>("CockpitControlUnitRootModel");
                SetSettingsModel(controuUnitRootModel);
            }
        }

        #endregion
    }
}
