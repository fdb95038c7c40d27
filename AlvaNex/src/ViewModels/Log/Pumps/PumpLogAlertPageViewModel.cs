/*
 * Turns a pump log into the alarm list shown on the alert page. A log arrives in one of two ways:
 * through Prism navigation, or through SetPumpLogAlertEvent, which runs OnNavigatedTo.
 * OnNavigatedTo maps the log to AlarmModel and rebuilds AlarmLogList from the last five alarm
 * entries, newest first. Each entry that has help text gets a command that opens a popup with that
 * alarm's title, cause and measure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.Common;
using AlvaNex.Common.Constants;
using AlvaNex.Common.PageModels.Cockpit;
using AlvaNex.Common.PageModels.Log;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Entities.External;
using AlvaNex.ItemModels;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Resources;
using AlvaNex.Resources.HelpViews;
using Humanizer;
using Plugin.Messaging;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Events;
using Prism.Commands;
using Prism.Services.Dialogs;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rg.Plugins.Popup.Contracts;
using Prism.Mvvm;

namespace AlvaNex.ViewModels.Log.Pumps
{
    public class PumpLogAlertPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Converts the incoming PumpLogRootModel into the PumpLogAlertModel held in AlarmModel.
        /// </summary>
        private readonly IServiceEntityMapper _serviceEntityMapper;
        private readonly IPopupNavigation _popupNavigation;

        private PumpLogAlertModel _alarmModel;
        private List<PumpAlarmAndWarningLogModel> _alarmLogList = new List<PumpAlarmAndWarningLogModel>();
        /// <summary>
        /// Set once in the constructor. PumpLogRootPageViewModel calls it from its own
        /// OnNavigatedTo, so this page follows each new log without being navigated to itself.
        /// </summary>
        public System.Action<PumpLogRootModel> SetPumpLogAlertEvent { get; private set; }

        public PumpLogAlertPageViewModel(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterCustomService, IUserDialogs userDialogs, IEventAggregator eventAggregator, IServiceEntityMapper serviceEntityMapper, IPopupNavigation popupNavigation) 
            : base(navigationService, navigationHelperService, appCenterCustomService, userDialogs, eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;
            _popupNavigation = popupNavigation;

            // The pushed log goes the same way as a navigated one, so the alarm list is rebuilt
            // from it.
            SetPumpLogAlertEvent = model =>
            {
                OnNavigatedTo(new NavigationParameters { { "PumpLogRootModel", model } });
            };
        }

        /// <summary>
        /// The overlay's title is the alarm title. The cause and measure texts go into the labels
        /// named lblCauseMessage and lblMeasureMessage inside LogAlarmWarningItemHelp, so the view
        /// must contain labels with those names.
        /// </summary>
        private async Task ExecuteViewHelpTextCommand(string title, string cause, string measure)
        {
            var dialog = new DialogInformationOverlay
            {
                Title = title
            };

            var content = new LogAlarmWarningItemHelp();
            content.FindByName<Label>("lblCauseMessage").Text = cause;
            content.FindByName<Label>("lblMeasureMessage").Text = measure;
            dialog.View = content;

            await _popupNavigation.PushAsync(dialog);
        }

        public PumpLogAlertModel AlarmModel
        {
            get { return _alarmModel; }
            set { SetProperty(ref _alarmModel, value); }
        }

        /// <summary>
        /// The whole list is replaced rather than edited in place. That way SetProperty raises a
        /// change notification for the bound view, since a List reports no item changes itself.
        /// </summary>
        public List<PumpAlarmAndWarningLogModel> AlarmLogList
        {
            get => _alarmLogList;
            set => SetProperty(ref _alarmLogList, value);
        }

        /// <summary>
        /// Only replaces AlarmModel; AlarmLogList is rebuilt in OnNavigatedTo.
        /// </summary>
        private void SetAlarmModel(PumpLogRootModel model)
        {
            AlarmModel = _serviceEntityMapper.Map<PumpLogAlertModel>(model);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("PumpLogRootModel"))
            {
                var logModel = parameters.GetValue<PumpLogRootModel>("PumpLogRootModel");

                SetAlarmModel(logModel);
                // Cleared first so that a log without alarms does not leave the previous log's
                // entries on screen.
                AlarmLogList = new List<PumpAlarmAndWarningLogModel>();

                // Mapping must yield a non-null AlarmPumpLogList, or this check throws; an empty
                // list leaves AlarmLogList empty.
                if (AlarmModel.AlarmPumpLogList.Any())
                {
                    // Keeps the last five entries by list position, then sorts only those by
                    // AppearanceDateTime, newest first. With 8 entries, Skip(3) keeps positions 4
                    // to 8. With 3 entries, Math.Max(0, -2) is 0, so all three stay.
                    var alarmLogList = AlarmModel.AlarmPumpLogList
                        .Skip(Math.Max(0, AlarmModel.AlarmPumpLogList.Count - 5))
                        .OrderByDescending(x => x.AppearanceDateTime)
                        .ToList();

                    AlarmLogList = alarmLogList;

                    // Each lambda captures its own alarmLog, because the foreach variable is fresh
                    // on each pass, so every row's button opens help for that row. Entries without
                    // help text keep whatever ViewHelpTextCommand the mapping gave them.
                    foreach (var alarmLog in AlarmLogList)
                    {
                        if (alarmLog.HasHelpText)
                        {
                            alarmLog.ViewHelpTextCommand = new AsyncCommand(async () => { await ExecuteViewHelpTextCommand(alarmLog.Title, alarmLog.Cause, alarmLog.Measure); });
                        }
                    }
                }
            }
        }
    }
}
