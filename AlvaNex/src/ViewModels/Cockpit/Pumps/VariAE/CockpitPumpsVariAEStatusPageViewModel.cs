/*
 * Backs the VariAE pump status page. Navigation with a "CockpitPumpsVariAERootModel" parameter
 * creates fresh alarm and warning log entries and maps the root model into StatusModel. Later
 * parameter lists, passed in through SetParameterEvent, fill in the derived display values. From
 * each list the page sets the nominal value unit, the help texts for the current alarm and
 * warning, and the additional-module text, then the statuses shown in the log entries. The help
 * texts come from a LogHelpTextAttribute on the current enum member, and tapping an entry that has
 * help text opens it in a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Attributes;
using AlvaNex.CustomControls;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;
using AlvaNex.Common.PageModels.Cockpit.Pump.VariAE;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.External;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Resources.HelpViews;
using Humanizer;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Cockpit.Pumps.VariAE
{
    public class CockpitPumpsVariAEStatusPageViewModel : BaseCockpitPumpsStatusPageViewModel
    {
        private readonly IServiceEntityMapper _serviceEntityMapper;
        private readonly IConfigurationPumpVariAManager _configurationPumpVariAManager;
        private readonly IPopupNavigation _popupNavigation;

        /// <summary>
        /// Null until SetStatusModel runs. SetParameters reads it throughout, so parameters should
        /// be handled only after a root model has been mapped.
        /// </summary>
        private CockpitPumpsVariAEStatusModel _variAEStatusModel;

        public CockpitPumpsVariAEStatusPageViewModel(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, IUserDialogs userDialogs, IEventAggregator eventAggregator, IServiceEntityMapper serviceEntityMapper, IConfigurationPumpVariAManager configurationPumpVariAManager, IPopupNavigation popupNavigation)
                : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;
            _configurationPumpVariAManager = configurationPumpVariAManager;
            _popupNavigation = popupNavigation;

            SetStatusModelEvent = model => SetStatusModel(model);
            SetParameterEvent = parameter => SetParameters(parameter);
        }

        public Action<CockpitPumpsVariAERootModel> SetStatusModelEvent { get; private set; }
        public Action<List<ParameterTExternalEntity>> SetParameterEvent { get; private set; }

        public CockpitPumpsVariAEStatusModel StatusModel
        {
            get => _variAEStatusModel;
            set => SetProperty(ref _variAEStatusModel, value);
        }

        public void SetStatusModel(CockpitPumpsVariAERootModel model) =>
            StatusModel = _serviceEntityMapper.Map<CockpitPumpsVariAEStatusModel>(model);

        private async Task ExecuteViewHelpTextCommand(PumpAlarmAndWarningLogModel log)
        {
            // A tap on an entry without help text does nothing, and a null entry is ignored.
            if (log != null && log.HasHelpText)
            {
                var info = new DialogInformationOverlay { Title = log.Title };
                var view = new LogAlarmWarningItemHelp();
                view.FindByName<Label>("lblCauseMessage").Text = log.Cause;
                view.FindByName<Label>("lblMeasureMessage").Text = log.Measure;

                info.View = view;
                await _popupNavigation.PushAsync(info);
            }
        }

        private void SetParameters(List<ParameterTExternalEntity> parameters)
        {
            // Read from the incoming list, so each new parameter list can change the displayed
            // unit.
            var unit = _configurationPumpVariAManager.GetUnit(ExternalPumpVariAParameterIdValue.NominalValue, parameters);

            // In profile control the nominal value is shown as a percentage, whatever unit the
            // NominalValue parameter has.
            NominalValueUnit = StatusModel.ControlType == PumpControlTypeValue.ConstantSpeed
                ? AppResources.Label_UnitOfMeasurement_Percent
                : unit;

            #region Alarm Attributes

            if (AlarmLog != null)
            {
                // The flag is reset first, so help from a previous alarm does not stay offered
                // when the current alarm has no attribute.
                AlarmLog.HasHelpText = false;

                // For a defined value, ToString gives the member name and GetMember finds that
                // field. For a value with no member, such as a raw 42, ToString gives "42",
                // GetMember finds nothing, and HasHelpText stays false.
                var memInfo = StatusModel.CurrentAlarm.GetType().GetMember(StatusModel.CurrentAlarm.ToString());

                if (memInfo.Any())
                {
                    var attributes = memInfo[0].GetCustomAttributes(typeof(LogHelpTextAttribute), false);

                    if (attributes.Any())
                    {
                        // Only the first LogHelpTextAttribute on the member is used; each text is
                        // translated from the resource key stored on it.
                        var attribute = (LogHelpTextAttribute)attributes.FirstOrDefault();

                        AlarmLog.HasHelpText = true;
                        AlarmLog.Title = attribute?.GetTranslation(attribute.TitleResource);
                        AlarmLog.Measure = attribute?.GetTranslation(attribute.MeasureResource);
                        AlarmLog.Cause = attribute?.GetTranslation(attribute.CauseResource);
                    }
                }
            }

            #endregion
            
            #region Warning Attributes

            if (WarningLog != null)
            {
                WarningLog.HasHelpText = false;

                var memInfo = StatusModel.CurrentWarning.GetType().GetMember(StatusModel.CurrentWarning.ToString());

                if (memInfo.Any())
                {
                    var attributes = memInfo[0].GetCustomAttributes(typeof(LogHelpTextAttribute), false);

                    if (attributes.Any())
                    {
                        var attribute = (LogHelpTextAttribute)attributes.FirstOrDefault();

                        WarningLog.HasHelpText = true;
                        WarningLog.Title = attribute?.GetTranslation(attribute.TitleResource);
                        WarningLog.Measure = attribute?.GetTranslation(attribute.MeasureResource);
                        WarningLog.Cause = attribute?.GetTranslation(attribute.CauseResource);
                    }
                }
            }

            #endregion

            #region AdditionalModule

            // The numeric value is checked against PumpAdditionalModuleValue, so a number that no
            // member defines gets the unknown-module text instead of being humanized.
            var val = Convert.ToInt32(StatusModel.AdditionalModule);

            if (!Enum.IsDefined(typeof(PumpAdditionalModuleValue), val))
            {
                AdditionalModuleText = AppResources.Pump_AdditionalModule_UnknownModule;
            }
            else
            {
                // Humanizer turns the enum member into readable display text.
                AdditionalModuleText = StatusModel.AdditionalModule.Humanize();
            }

            #endregion

            // The statuses are assigned last, after the help texts for the same alarm and warning
            // are in place.
            AlarmLog.AlarmLogStatus = StatusModel.CurrentAlarm;
            WarningLog.WarningLogStatus = StatusModel.CurrentWarning;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("CockpitPumpsVariAERootModel"))
            {
                var model = parameters.GetValue<CockpitPumpsVariAERootModel>("CockpitPumpsVariAERootModel");

                // New entries are created on every such navigation. Each command lambda reads the
                // property only when it runs, so it opens help for whichever entry is stored at
                // that moment.
                AlarmLog = new PumpAlarmAndWarningLogModel
                {
                    ViewHelpTextCommand = new AsyncCommand(async () => await ExecuteViewHelpTextCommand(AlarmLog))
                };

                WarningLog = new PumpAlarmAndWarningLogModel
                {
                    ViewHelpTextCommand = new AsyncCommand(async () => await ExecuteViewHelpTextCommand(WarningLog))
                };

                // Mapped after both entries exist, so a following SetParameters call finds the
                // entries and the new status model together.
                SetStatusModel(model);
            }
        }
    }
}
