/*
 * Drives the ModulA pump status page: it fills a status model from a root model, derives display
 * texts from a pump parameter list, and opens help popups for the current alarm and warning.
 * Navigation with a root model creates fresh alarm and warning log items, each with a command that
 * shows its help, and then sets the status model. Later updates arrive through the two Action
 * properties, which other code calls with a new root model or a new parameter list. In demo mode,
 * which is read from settings on every status update, fixed sample values replace the mapped
 * model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;
using AlvaNex.Common.PageModels.Cockpit.Pump.ModulA;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Resources.HelpViews;
using Humanizer;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Cockpit.Pumps.ModulA
{
    public class CockpitPumpsModulAStatusPageViewModel : BaseCockpitPumpsStatusPageViewModel
    {
        private readonly IServiceEntityMapper _serviceEntityMapper;
        private readonly IConfigurationPumpModulAManager _configurationPumpModulAManager;
        private readonly IPopupNavigation _popupNavigation;
        private readonly ISettingsManager _settingsManager;

        private CockpitPumpsModulAStatusModel _modulAStatusModel;

        public CockpitPumpsModulAStatusPageViewModel(INavigationService navigationService, 
                                                     INavigationHelperService navigationHelperService, 
                                                     IAppCenterCustomService appCenterService, 
                                                     IUserDialogs userDialogs,
                                                     IEventAggregator eventAggregator,
                                                     IServiceEntityMapper serviceEntityMapper,
                                                     IConfigurationPumpModulAManager configurationPumpModulAManager,
                                                     IPopupNavigation popupNavigation,
                                                     ISettingsManager settingsManager) :
                                                            base(navigationService,
                                                                 navigationHelperService,
                                                                 appCenterService,
                                                                 userDialogs,
                                                                 eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;
            _configurationPumpModulAManager = configurationPumpModulAManager;
            _popupNavigation = popupNavigation;
            _settingsManager = settingsManager;

            // Each Action only forwards its argument to the matching method below.
            SetStatusModelEvent = (model) => 
            {
                SetStatusModel(model);
            };

            SetParameterEvent = (parameter) => 
            {
                SetParameters(parameter);
            };
        }

        #region -- Public properties --
        public Action<CockpitPumpsModulARootModel> SetStatusModelEvent { get; private set; }
        public Action<System.Collections.Generic.List<ParameterTExternalEntity>> SetParameterEvent { get; private set; }

        public CockpitPumpsModulAStatusModel StatusModel
        {
            get => _modulAStatusModel;
            set => SetProperty(ref _modulAStatusModel, value);
        }
        #endregion

        #region -- Private helper methods --
        /// <summary>
        /// Does nothing for a null log or for one without help text. Otherwise it builds an
        /// information overlay titled with the log's title, fills the cause and measure labels of a
        /// help view with the log's texts, and pushes it as a popup. HasHelpText and those texts
        /// are set in SetParameters, so help can only open after parameters have been applied.
        /// </summary>
        private async Task ExecuteViewHelpTextCommand(PumpAlarmAndWarningLogModel log)
        {
            if (log != null)
            {
                if (log.HasHelpText)
                {
                    var logExplanationOverlay = new DialogInformationOverlay
                    {
                        Title = log.Title,
                    };

                    var helpView = new LogAlarmWarningItemHelp();

                    var cause = helpView.FindByName<Label>("lblCauseMessage");
                    cause.Text = log.Cause;

                    var solution = helpView.FindByName<Label>("lblMeasureMessage");
                    solution.Text = log.Measure;

                    logExplanationOverlay.View = helpView;

                    await _popupNavigation.PushAsync(logExplanationOverlay);
                }
            }
        }
        #endregion

        #region -- Public helper methods --
        public void SetStatusModel(CockpitPumpsModulARootModel model)
        {
            // The demo flag is read again on each call, so a change to the setting takes effect at
            // the next status update.
            IsDemoMode = _settingsManager.GetValue<bool>("IsDemoMode");

            if (IsDemoMode)
            {
                // In demo mode the incoming model is ignored and these fixed sample values are
                // shown instead.
                StatusModel = new CockpitPumpsModulAStatusModel
                {
                    PumpType = "ModulA 100-12 450 RED",
                    PumpVersionType = "Bratevel ModulA 100-12",
                    SwVersion = "Test Version",
                    SerialNumber = "70000000096",
                    ManufactureDate = "01/01/2020",
                };
            }
            else
            {
                StatusModel = _serviceEntityMapper.Map<CockpitPumpsModulAStatusModel>(model);
            }
        }

        /// <summary>
        /// Precondition: StatusModel must already be set, since the unit choice, the alarm and
        /// warning lookups and the module text all read from it. The unit is looked up from the
        /// parameter list for the nominal value, but for constant-speed control the percent label
        /// is used instead.
        /// </summary>
        private void SetParameters(System.Collections.Generic.List<ParameterTExternalEntity> parameters)
        {
           var unit = _configurationPumpModulAManager.GetUnit(ExternalPumpModulAParameterIdValue.NominalValue, parameters);
           NominalValueUnit = StatusModel.ControlType == PumpControlTypeValue.ConstantSpeed ? AppResources.Label_UnitOfMeasurement_Percent : unit;

            if (AlarmLog != null)
            {
                // Reset first, so an alarm without a help attribute does not keep help from an
                // earlier alarm. The alarm value's string form is looked up as a member name on
                // its type; a value whose string form names no member, for example a bare number,
                // finds nothing, so HasHelpText stays false. When the member carries a
                // LogHelpTextAttribute, its title, measure and cause resources are translated into
                // the log.
                AlarmLog.HasHelpText = false;

                var memInfo = StatusModel.CurrentAlarm.GetType().GetMember(StatusModel.CurrentAlarm.ToString());
                if (memInfo.Any())
                {
                    var attributes = memInfo[0].GetCustomAttributes(typeof(LogHelpTextAttribute), false);

                    if(attributes.Any())
                    {
                        var helpText = (LogHelpTextAttribute)attributes.FirstOrDefault();

                        AlarmLog.HasHelpText = true;

                        AlarmLog.Title = helpText?.GetTranslation(helpText.TitleResource);
                        AlarmLog.Measure = helpText?.GetTranslation(helpText.MeasureResource);
                        AlarmLog.Cause = helpText?.GetTranslation(helpText.CauseResource);
                    }
                }
            }

            if (WarningLog != null)
            {
                // Same lookup as for the alarm, applied to the current warning.
                WarningLog.HasHelpText = false;

                var memInfo = StatusModel.CurrentWarning.GetType().GetMember(StatusModel.CurrentWarning.ToString());
                if (memInfo.Any())
                {
                    var attributes = memInfo[0].GetCustomAttributes(typeof(LogHelpTextAttribute), false);

                    if (attributes.Any())
                    {
                        var helpText = (LogHelpTextAttribute)attributes.FirstOrDefault();

                        WarningLog.HasHelpText = true;

                        WarningLog.Title = helpText?.GetTranslation(helpText.TitleResource);
                        WarningLog.Measure = helpText?.GetTranslation(helpText.MeasureResource);
                        WarningLog.Cause = helpText?.GetTranslation(helpText.CauseResource);
                    }
                }
            }

            // The module value is checked as an int against PumpAdditionalModuleValue. A value
            // that matches no member of that enum gets the unknown-module text, while a defined
            // one is turned into readable text by Humanizer.
            var convertedValue = Convert.ToInt32(StatusModel.AdditionalModule);

            if (!Enum.IsDefined(typeof(PumpAdditionalModuleValue), convertedValue))
            {
                AdditionalModuleText = AppResources.Pump_AdditionalModule_UnknownModule;
            }
            else
            {
                AdditionalModuleText = StatusModel.AdditionalModule.Humanize();
            }

            // Status values are copied to the logs after their help texts, and only when
            // navigation has already created the log items.
            if (AlarmLog != null)
            {
                AlarmLog.AlarmLogStatus = StatusModel.CurrentAlarm;
            }

            if (WarningLog != null)
            {
                WarningLog.WarningLogStatus = StatusModel.CurrentWarning;
            }
        }
        #endregion

        #region -- Overrides --
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without the key nothing is created, so AlarmLog and WarningLog keep their earlier
            // values, and parameter updates skip them while they are null.
            if (parameters.ContainsKey("CockpitPumpsModulARootModel"))
            {                
                var model = parameters.GetValue<CockpitPumpsModulARootModel>("CockpitPumpsModulARootModel");

                AlarmLog = new PumpAlarmAndWarningLogModel();
                // The lambda reads the AlarmLog property when it runs, not when it is created, so
                // it shows help for whichever log item is current at that moment.
                AlarmLog.ViewHelpTextCommand = new AsyncCommand(async () => await ExecuteViewHelpTextCommand(AlarmLog), allowsMultipleExecutions: true);

                WarningLog = new PumpAlarmAndWarningLogModel();
                WarningLog.ViewHelpTextCommand = new AsyncCommand(async () => await ExecuteViewHelpTextCommand(WarningLog), allowsMultipleExecutions: true);

                // Log items are created before the status model is set, so the next parameter
                // update finds them non-null.
                SetStatusModel(model);
            }
        }
        #endregion
    }
}
