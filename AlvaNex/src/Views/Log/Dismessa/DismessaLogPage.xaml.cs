/*
 * Log view whose click handler hands its view model a callback that scrolls the journal list to a
 * given entry.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AlvaNex.Entities;
using AlvaNex.ViewModels.Log.Dismessa;
using AlvaNex.ViewModels.Log;
using System.Diagnostics.CodeAnalysis;

namespace AlvaNex.Views.Log.Dismessa
{
    [ExcludeFromCodeCoverage]
    public partial class DismessaLogPage : ContentView
    {
        public DismessaLogPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be a DismessaLogPageViewModel; the click only stores the delegate
        /// and does not scroll.
        /// </summary>
        private void ScrollToBottom_OnClicked(object sender, System.EventArgs e)
        {
            ((DismessaLogPageViewModel)BindingContext).ScrollToBottom =
                new DismessaLogPageViewModel.ScrollToBottomDelegate(ScrollToBottom);
        }

        private void ScrollToBottom(LogJournalEntity logJournalEntity)
        {
            // Places the entry at the list's bottom edge, animated.
            LogJournalListView.ScrollTo(logJournalEntity, ScrollToPosition.End, true);
        }
    }
}
