/*
 * Code-behind for a view listing warning log entries, where a button click gives the view model a
 * callback for scrolling that list to a chosen entry.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using AlvaNex.Entities;
using AlvaNex.ViewModels.Log.Dismessa;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Log.Dismessa
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DismessaWarningPage : ContentView
    {
        public DismessaWarningPage()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// BindingContext must be a DismessaLogPageViewModel or the cast throws; the view model
        /// gets no scroll callback until this first click.
        /// </summary>
        private void ScrollToBottom_OnClicked(object sender, EventArgs e)
        {
	        ((DismessaLogPageViewModel) BindingContext).ScrollToBottom = ScrollToBottom;
        }

        private void ScrollToBottom(LogJournalEntity logJournalEntity)
        {
	        // Animated scroll that places the entry at the bottom of the visible list.
	        WarningListView.ScrollTo(logJournalEntity, ScrollToPosition.End, true);
        }
        
    }
}
