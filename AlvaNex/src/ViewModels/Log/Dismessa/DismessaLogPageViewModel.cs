/*
 * Shows a device's logs in three tabs: all logs, alarms and warnings. Each tab has a journal
 * passed in by navigation and an observable list the view binds to, and the journal and the list
 * are filled in step. SelectionChanged points the shared selected-command, journal and list fields
 * at one tab. It then loads either the tab's first page or only the entries newer than its
 * journal's LatestLogIndex. GetOldLogs appends the page below OldestLogIndex. Every fetch records
 * which list it was started for and drops the response if the tab changed while it waited. Every
 * fetch also refreshes IsEmpty and ThereIsMore from the journal's index bounds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.Collections;
using Acr.UserDialogs;
using AlvaNex.Entities;
using AlvaNex.Localization.Resources;
using AlvaNex.ViewModels.Dismessa;
using Prism.Navigation;
using ReactiveUI;
using Xamarin.CommunityToolkit.ObjectModel;
using DynamicData;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Log.Dismessa
{
    public class DismessaLogPageViewModel : ViewModelBase, IDismessaLogPageViewModel
    {
        private readonly IUserDialogs _userDialogs;
        private readonly IDismessaDeviceModel _dismessaDeviceModel;

        /// <summary>
        /// These three fields describe the selected tab and are switched together in
        /// SelectionChanged. Every fetch reads them for its request command, the journal it updates
        /// and the list it fills.
        /// </summary>
        protected LogRequest.Types.Command _command;
        protected LogJournal _selectedLogJournal;
        protected ObservableCollection<LogJournalEntity> _selectedLogs;

        public delegate void ScrollToBottomDelegate(LogJournalEntity logJournalEntity);

        private bool _isLoading;
        private bool _thereIsMore = true;
        private bool _isEmpty = true;

        public DismessaLogPageViewModel(IUserDialogs userDialogs, IDismessaDeviceModel dismessaDeviceModel)
        {
            _userDialogs = userDialogs;
            _dismessaDeviceModel = dismessaDeviceModel;

            LogJournal = null;
            AlarmJournal = null;
            WarningJournal = null;

            Logs = new ObservableCollection<LogJournalEntity>();
            Alarms = new ObservableCollection<LogJournalEntity>();
            Warnings = new ObservableCollection<LogJournalEntity>();

            GetNewLogsCommand = new AsyncCommand(GetNewLogs, allowsMultipleExecutions: false);
            GetOldLogsCommand = new AsyncCommand(GetOldLogs, allowsMultipleExecutions: false);

            _command = LogRequest.Types.Command.All;
            // Starts on the "all" tab, which is position 0 in SelectionChanged; its journal is
            // picked in Initialize, once it is set.
            _selectedLogs = Logs;
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        public bool ThereIsMore
        {
            get
            {
                return _thereIsMore;
            }
            set
            {
                SetProperty(ref _thereIsMore, value);
            }
        }

        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }
            set
            {
                SetProperty(ref _isEmpty, value);
            }
        }

        public AsyncCommand GetNewLogsCommand { get; }
        public AsyncCommand GetOldLogsCommand { get; }

        private LogJournal LogJournal { get; set; }
        private LogJournal AlarmJournal { get; set; }
        private LogJournal WarningJournal { get; set; }

        public ObservableCollection<LogJournalEntity> Logs { get; protected internal set; }
        public ObservableCollection<LogJournalEntity> Alarms { get; protected internal set; }
        public ObservableCollection<LogJournalEntity> Warnings { get; protected internal set; }

        /// <summary>
        /// GetOldLogs calls this after each load, passing the last entry of the selected list, or
        /// null when that list is empty.
        /// </summary>
        public ScrollToBottomDelegate ScrollToBottom;

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // All three journals must be passed, because each one is dereferenced below; their
            // Logs seed the matching tab lists.
            LogJournal = parameters.GetValue<LogJournal>("LogJournal");
            AlarmJournal = parameters.GetValue<LogJournal>("AlarmJournal");
            WarningJournal = parameters.GetValue<LogJournal>("WarningJournal");
            // Matches the all tab that the constructor selects.
            _selectedLogJournal = LogJournal;

            Logs.AddRange(LogJournal.Logs);
            Alarms.AddRange(AlarmJournal.Logs);
            Warnings.AddRange(WarningJournal.Logs);
        }

        private void UpdateIsEmpty()
        {
            // IsEmpty turns true only when the selected list has no entries and neither IsLoading
            // nor IsBusy is set, so no empty state shows while a fetch is running.
            IsEmpty = _selectedLogs.IsEmpty() && !IsLoading && !IsBusy;
        }

        private void UpdateThereIsMore(uint remoteTotalNumberOfLogs)
        {
            // Checks whether the device holds indices below OldestLogIndex. int minus uint is
            // computed as long, so nothing wraps. Example: LatestLogIndex 99 and a total of 100
            // give a lowest index of 0. OldestLogIndex 50 then means there is more; OldestLogIndex
            // 0 means there is none.
            if (_selectedLogJournal.OldestLogIndex > _selectedLogJournal.LatestLogIndex - remoteTotalNumberOfLogs + 1)
            {
                ThereIsMore = true;
            }
            else
            {
                ThereIsMore = false;
            }
        }

        /// <summary>
        /// Adds each response entry to the end of both the visible list and the selected journal,
        /// keeping them in the same order. Older pages therefore land after the entries already
        /// shown.
        /// </summary>
        private void AppendLogs(LogResponse logResponse)
        {
            foreach (var log in logResponse.Logs)
            {
                var entity = new LogJournalEntity
                {
                    TimeStamp = log.Timestamp,
                    LogLevel = log.Level,
                    Code = log.Code
                };

                _selectedLogs.Add(entity);
                _selectedLogJournal.Logs.Add(entity);
            }
        }

        private async Task GetInitialLogs()
        {
            try
            {
                IsBusy = true;
                UpdateIsEmpty();

                var requestedLogs = _selectedLogs;
                var result = await _dismessaDeviceModel.GetLogsAtIndex(_command, -1);
                // The user switched tabs during the await. The response belongs to the old tab's
                // command, so appending it would put entries in the wrong list.
                if (_selectedLogs != requestedLogs)
                {
                    return;
                }

                AppendLogs(result);

                if (result.TotalLogCount > 0)
                {
                    // With at least one log, the response's From and To indices become the
                    // journal's newest and oldest known indices; with none, the previous bounds
                    // stay.
                    _selectedLogJournal.LatestLogIndex = (int)result.FromLogIndex;
                    _selectedLogJournal.OldestLogIndex = (int)result.ToLogIndex;
                }

                UpdateThereIsMore(result.TotalLogCount);
            }
            catch (Exception exception)
            {
                // Any failure is shown as an alert with its message, and the finally block still
                // clears IsBusy.
                await _userDialogs.AlertAsync(exception.Message, null, AppResources.Alert_Message_OK);
            }
            finally
            {
                IsBusy = false;
                UpdateIsEmpty();
            }
        }

        private async Task GetNewLogs()
        {
            try
            {
                IsBusy = true;
                UpdateIsEmpty();

                var requestedLogs = _selectedLogs;
                var result = await _dismessaDeviceModel.GetLogsAtIndex(_command, -1);
                if (_selectedLogs != requestedLogs)
                {
                    return;
                }

                // Only entries newer than the stored LatestLogIndex are kept, taken from the start
                // of the response. Example: stored latest 120 and FromLogIndex 125 keep the first
                // 5 entries. If the count is negative or exceeds the response, GetRange throws and
                // the catch below shows it.
                var numberOfLogsToFetch = (int)result.FromLogIndex - _selectedLogJournal.LatestLogIndex;
                var sublist = result.Logs.ToList().GetRange(0, numberOfLogsToFetch);

                List<LogJournalEntity> logJournalEntities = new List<LogJournalEntity>();
                foreach (var log in sublist)
                {
                    var entity = new LogJournalEntity
                    {
                        TimeStamp = log.Timestamp,
                        LogLevel = log.Level,
                        Code = log.Code
                    };

                    logJournalEntities.Add(entity);
                }

                // Inserting at 0 in both the journal and the list keeps the newest entries on top
                // and the two collections in the same order.
                _selectedLogJournal.Logs.AddOrInsertRange(logJournalEntities, 0);
                _selectedLogs.AddOrInsertRange(logJournalEntities, 0);

                if (result.TotalLogCount > 0)
                {
                    _selectedLogJournal.LatestLogIndex = (int)result.FromLogIndex;
                }

                UpdateThereIsMore(result.TotalLogCount);
            }
            catch (Exception exception)
            {
                await _userDialogs.AlertAsync(exception.Message, null, AppResources.Alert_Message_OK);
            }
            finally
            {
                IsBusy = false;
                UpdateIsEmpty();
            }
        }

        private async Task GetOldLogs()
        {
            try
            {
                // Sets IsLoading rather than the IsBusy flag that the other two fetches use.
                IsLoading = true;
                UpdateIsEmpty();

                // Asks for the index just below the oldest one held; for example, oldest 40
                // requests 39. Below zero, the request falls back to -1, the index the other
                // fetches send.
                var indexToFetch = _selectedLogJournal.OldestLogIndex - 1;

                if (indexToFetch < 0)
                {
                    indexToFetch = -1;
                }

                var requestedLogs = _selectedLogs;
                var result = await _dismessaDeviceModel.GetLogsAtIndex(_command, indexToFetch);
                if (_selectedLogs != requestedLogs)
                {
                    return;
                }

                AppendLogs(result);

                if (result.TotalLogCount > 0)
                {
                    _selectedLogJournal.OldestLogIndex = (int)result.ToLogIndex;
                }

                UpdateThereIsMore(result.TotalLogCount);
            }
            catch (Exception exception)
            {
                await _userDialogs.AlertAsync(exception.Message, null, AppResources.Alert_Message_OK);
            }
            finally
            {
                IsLoading = false;
                UpdateIsEmpty();
                // Scrolls to the last entry of the selected tab's list.
                ScrollToBottom?.Invoke(_selectedLogs.LastOrDefault());
            }
        }

        /// <summary>
        /// Position 1 selects alarms, 2 selects warnings and any other value selects all logs.
        /// Exceptions from the fetches are caught inside them, so none reach this async void
        /// handler.
        /// </summary>
        public async void SelectionChanged(int NewPosition)
        {
            if (NewPosition == 1)
            {
                _command = LogRequest.Types.Command.AlarmLog;
                _selectedLogJournal = AlarmJournal;
                _selectedLogs = Alarms;
            }
            else if (NewPosition == 2)
            {
                _command = LogRequest.Types.Command.WarningLog;
                _selectedLogJournal = WarningJournal;
                _selectedLogs = Warnings;
            }
            else
            {
                _command = LogRequest.Types.Command.All;
                _selectedLogJournal = LogJournal;
                _selectedLogs = Logs;
            }

            // An empty tab gets its first page; a filled tab only fetches entries newer than those
            // it already holds.
            if (_selectedLogs.Count == 0)
            {
                await GetInitialLogs();
            }
            else
            {
                await GetNewLogs();
            }
        }
    }
}
