using System.Collections.ObjectModel;
using AlvaNex.Entities;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Log.Dismessa
{
    /// <summary>
    /// The Dismessa log shared by the log, alarm and warning tabs.
    /// </summary>
    public interface IDismessaLogPageViewModel
    {
        ObservableCollection<LogJournalEntity> Logs { get; }

        ObservableCollection<LogJournalEntity> Alarms { get; }

        ObservableCollection<LogJournalEntity> Warnings { get; }

        AsyncCommand GetNewLogsCommand { get; }

        AsyncCommand GetOldLogsCommand { get; }

        bool IsBusy { get; }

        bool IsEmpty { get; }

        bool IsLoading { get; }

        bool ThereIsMore { get; }

        /// <summary>
        /// Shows the tab at the position: 0 all, 1 alarms, 2 warnings.
        /// </summary>
        void SelectionChanged(int NewPosition);
    }
}
