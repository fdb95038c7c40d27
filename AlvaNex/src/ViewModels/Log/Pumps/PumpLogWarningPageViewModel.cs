/*
 * Shows a pump's most recent warnings. A root model arrives through navigation parameters or
 * through SetPumpLogWarningEvent, which feeds it to the same OnNavigatedTo path. The root model is
 * mapped to a warning model. The last five entries of its list are kept and sorted newest first
 * into WarningLogList. Each kept entry with help text gets a command that opens a popup showing
 * its title, cause and measure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.Common.PageModels.Log.Pump;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.CustomControls;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Resources.HelpViews;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace AlvaNex.ViewModels.Log.Pumps
{
    public class PumpLogWarningPageViewModel : ViewModelBase
    {
        private readonly IServiceEntityMapper _serviceEntityMapper;
        private readonly IPopupNavigation _popupNavigation;

        private PumpLogWarningModel _warningModel;
        /// <summary>
        /// Starts as an empty list, so the view has a non-null list before any model arrives.
        /// </summary>
        private List<PumpAlarmAndWarningLogModel> _warningLogList = new List<PumpAlarmAndWarningLogModel>();

        public PumpLogWarningPageViewModel(INavigationService navigationService,
                                           INavigationHelperService navigationHelperService,
                                           IAppCenterCustomService appCenterCustomService,
                                           IUserDialogs userDialogs,
                                           IEventAggregator eventAggregator,
                                           IServiceEntityMapper serviceEntityMapper,
                                           IPopupNavigation popupNavigation)
            : base(navigationService, navigationHelperService, appCenterCustomService, userDialogs, eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;
            _popupNavigation = popupNavigation;

            // Lets another owner push a new root model in without navigating; it goes the same way
            // as a navigated one, so WarningLogList is rebuilt from it.
            SetPumpLogWarningEvent = model => OnNavigatedTo(new NavigationParameters { { "PumpLogRootModel", model } });
        }

        /// <summary>
        /// A new overlay and help view are built on every call. The labels are found by their XAML
        /// names, so if the help view renames them, FindByName returns null and setting Text
        /// throws.
        /// </summary>
        private async Task ExecuteViewHelpTextCommand(string title, string cause, string measure)
        {
            var dialogInformationOverlay = new DialogInformationOverlay();
            dialogInformationOverlay.Title = title;
            var helpItemView = new LogAlarmWarningItemHelp();
            helpItemView.FindByName<Label>("lblCauseMessage").Text = cause;
            helpItemView.FindByName<Label>("lblMeasureMessage").Text = measure;

            dialogInformationOverlay.View = helpItemView;

            // Shown on the popup stack through IPopupNavigation, not through page navigation.
            await _popupNavigation.PushAsync(dialogInformationOverlay);
        }

        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        public Action<PumpLogRootModel> SetPumpLogWarningEvent
        {
            get; private set;
        }

        public PumpLogWarningModel WarningModel
        {
            get { return _warningModel; }
            set { SetProperty(ref _warningModel, value); }
        }

        public List<PumpAlarmAndWarningLogModel> WarningLogList
        {
            get { return _warningLogList; }
            set { SetProperty(ref _warningLogList, value); }
        }

        private void SetWarningModel(PumpLogRootModel model)
        {
            WarningModel = _serviceEntityMapper.Map<PumpLogWarningModel>(model);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("PumpLogRootModel"))
            {
                var model = parameters.GetValue<PumpLogRootModel>("PumpLogRootModel");
                SetWarningModel(model);
                // The list is reset before the Any check, so a model with no warnings clears the
                // entries shown for a previous model.
                WarningLogList = new List<PumpAlarmAndWarningLogModel>();

                if (WarningModel.WarningPumpLogList.Any())
                {
                    // Keeps the last five entries by position in the source list, then sorts those
                    // five by AppearanceDateTime, newest first. Example: with 8 entries, the first
                    // 3 are skipped and indices 3 to 7 are sorted; with 3 entries, none are
                    // skipped.
                    WarningLogList = WarningModel.WarningPumpLogList.Skip(Math.Max(0, WarningModel.WarningPumpLogList.Count() - 5))
                                                                    .OrderByDescending(x => x.AppearanceDateTime)
                                                                    .ToList();

                    foreach (var warningLog in WarningLogList)
                    {
                        // Only entries with help text get a command; the others are left
                        // unchanged.
                        if (warningLog.HasHelpText)
                        {
                            // The lambda captures the foreach variable, which C# creates anew for
                            // each iteration, so every command opens the help for its own entry.
                            warningLog.ViewHelpTextCommand = new AsyncCommand(async () =>
                                                                              {
                                                                                  await ExecuteViewHelpTextCommand(warningLog.Title, warningLog.Cause, warningLog.Measure);
                                                                              });
                        }
                    }
                }
            }
        }
    }
}
