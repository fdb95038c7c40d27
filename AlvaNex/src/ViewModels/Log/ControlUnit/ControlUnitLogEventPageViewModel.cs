/*
 * Shows a control unit's event log in pages of up to 100 entries. On navigation, the passed root
 * model is mapped to an event model. Its events are sorted newest first into TempEventLogList, and
 * the first 100 of them go into EventLogList, which is the list the view binds to.
 * LoadMoreItemsCommand then copies the next slice of TempEventLogList onto the end of
 * EventLogList. Both lists therefore share one order, and EventLogList stays a prefix of
 * TempEventLogList.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.PageModels.Log.ControlUnit;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Managers.Abstractions;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Log.ControlUnit
{
    public class ControlUnitLogEventPageViewModel : ViewModelBase
    {
        /// <summary>
        /// True only while OnLoadMoreItems is copying a slice, including its 200 ms pause.
        /// </summary>
        bool isLoadingIncrementally;
        public AsyncCommand LoadMoreItemsCommand { get; }
        bool hasMoreItems;

        public bool IsLoadingIncrementally
        {
            get { return isLoadingIncrementally; }
            set => SetProperty(ref isLoadingIncrementally, value);
        }

        public bool HasMoreItems
        {
            get { return hasMoreItems; }
            set => SetProperty(ref hasMoreItems, value);
        }

        private readonly IServiceEntityMapper _serviceEntityMapper;

        private ControlUnitLogEventModel _eventLogModel;
        private ObservableCollection<ControlUnitLogModel> _eventLogList;

        /// <summary>
        /// The full sorted source for paging: it holds every event, while EventLogList holds only
        /// the events shown so far.
        /// </summary>
        private List<ControlUnitLogModel> _tempeventLogList = new List<ControlUnitLogModel>();


        public ControlUnitLogEventPageViewModel(INavigationService navigationService,
                                                INavigationHelperService navigationHelperService,
                                                IAppCenterCustomService appCenterCustomService,
                                                IUserDialogs userDialogs,
                                                IEventAggregator eventAggregator,
                                                IServiceEntityMapper serviceEntityMapper)
            : base(navigationService, navigationHelperService, appCenterCustomService, userDialogs, eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;

            // With allowsMultipleExecutions set to false, a second trigger can't run while a slice
            // is still being added. Without it, two runs could read the same Count and add the
            // same entries twice.
            LoadMoreItemsCommand = new AsyncCommand(OnLoadMoreItems, allowsMultipleExecutions: false);
            this.HasMoreItems = true;
        }
      
        public ControlUnitLogEventModel EventLogModel
        {
            get { return _eventLogModel; }
            set { SetProperty(ref _eventLogModel, value); }
        }

        public ObservableCollection<ControlUnitLogModel> EventLogList
        {
            get { return _eventLogList; }
            set { SetProperty(ref _eventLogList, value); }
        }

        public List<ControlUnitLogModel> TempEventLogList
        {
            get { return _tempeventLogList; }
            set { SetProperty(ref _tempeventLogList, value); }
        }

        public void SetEventLogModel(ControlUnitLogRootModel model)
        {
            EventLogModel = _serviceEntityMapper.Map<ControlUnitLogEventModel>(model);
        }

        async Task OnLoadMoreItems()
        {
            // Does nothing once exactly 1500 entries are shown.
            if (this.EventLogList.Count != 1500)
            {
                this.IsLoadingIncrementally = true;
                await Task.Delay(200);
                // start and end both hold the current count, so the loop below covers indices
                // count through count + amountTodisplay - 1.
                int start = this.EventLogList.Count;
                int end = this.EventLogList.Count;
                int num = this.TempEventLogList.Count - this.EventLogList.Count;
                // Example: with 250 events and 100 shown, num is 150, so indices 100 to 199 are
                // added. The next call gets num 50 and adds 200 to 249. After that num is 0 and
                // nothing is added.
                int amountTodisplay = num < 100 ? num : 100;
                for (var i = start; i < end + amountTodisplay; i++)
                {
                    this.EventLogList.Add(this.TempEventLogList[i]);
                }
                this.IsLoadingIncrementally = false;
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("ControlUnitLogRootModel"))
            {
                var model = parameters.GetValue<ControlUnitLogRootModel>("ControlUnitLogRootModel");
                SetEventLogModel(model);
                // EventLogList is only created when there is at least one event; with none, it
                // keeps its previous value.
                if (EventLogModel.EventControlUnitLogList.Any())
                {
                    // Sorting by AppearanceDateTime descending puts the newest event at index 0,
                    // so paging shows the newest events first.
                    TempEventLogList = EventLogModel.EventControlUnitLogList.OrderByDescending(x => x.AppearanceDateTime).ToList();

                    EventLogList = new ObservableCollection<ControlUnitLogModel>();

                    foreach (var item in TempEventLogList.Take(100))
                    {
                        EventLogList.Add(item);
                    }
                }
            }
        }
      
    }
}
