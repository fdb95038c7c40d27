/*
 * One row of a pump alarm or warning log. It holds the time span, status and help text, and every
 * property notifies bound views through SetProperty. No property is computed; each is stored as
 * given.
 */
using System.Windows.Input;
using AlvaNex.Common.Enum.Pumps;
using Prism.Mvvm;

namespace AlvaNex.Common.PageModels.Log.Pump
{
    /// <summary>
    /// One pump alarm or warning (appearance and disappearance in Unix seconds, 0 = none) with its
    /// help text. Bindable, because pages fill the help text and command after showing it.
    /// </summary>
    public class PumpAlarmAndWarningLogModel : BindableBase
    {
        private long _appearanceDateTime;
        private long _disappearanceDateTime;
        /// <summary>
        /// Alarm and warning statuses are separate properties of the same enum type, and this class
        /// sets neither one from the other.
        /// </summary>
        private PumpSystemStatusValue _alarmLogStatus;
        private PumpSystemStatusValue _warningLogStatus;
        private bool _hasHelpText;
        private string _title;
        private string _cause;
        private string _measure;
        private ICommand _viewHelpTextCommand;

        public long AppearanceDateTime { get => _appearanceDateTime; set => SetProperty(ref _appearanceDateTime, value); }
        public long DisappearanceDateTime { get => _disappearanceDateTime; set => SetProperty(ref _disappearanceDateTime, value); }
        public PumpSystemStatusValue AlarmLogStatus { get => _alarmLogStatus; set => SetProperty(ref _alarmLogStatus, value); }
        public PumpSystemStatusValue WarningLogStatus { get => _warningLogStatus; set => SetProperty(ref _warningLogStatus, value); }
        /// <summary>
        /// HasHelpText is stored independently of Title, Cause and Measure, so whoever fills the
        /// row must keep them consistent.
        /// </summary>
        public bool HasHelpText { get => _hasHelpText; set => SetProperty(ref _hasHelpText, value); }
        public string Title { get => _title; set => SetProperty(ref _title, value); }
        public string Cause { get => _cause; set => SetProperty(ref _cause, value); }
        public string Measure { get => _measure; set => SetProperty(ref _measure, value); }
        /// <summary>
        /// Null until assigned. Because the property is bindable, a command set after the row is
        /// displayed still reaches the bound view.
        /// </summary>
        public ICommand ViewHelpTextCommand { get => _viewHelpTextCommand; set => SetProperty(ref _viewHelpTextCommand, value); }
    }
}
