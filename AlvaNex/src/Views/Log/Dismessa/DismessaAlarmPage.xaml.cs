/*
 * Shows the alarm list; a click hands the view model a callback that scrolls the list to a given
 * log entry.
 */
using AlvaNex.Entities;
using AlvaNex.ViewModels.Log.Dismessa;
using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace AlvaNex.Views.Log.Dismessa
{
	[ExcludeFromCodeCoverage]
	public partial class DismessaAlarmPage : ContentView
	{

		public DismessaAlarmPage()
		{
			InitializeComponent();

		}

		/// <summary>
		/// The cast throws unless the binding context is a DismessaLogPageViewModel.
		/// </summary>
		void ScrollToBottom_OnClicked(object sender, System.EventArgs e)
		{
			((DismessaLogPageViewModel)BindingContext).ScrollToBottom = ScrollToBottom;
		}

		/// <summary>
		/// Animated, and places the entry at the bottom of the list.
		/// </summary>
		private void ScrollToBottom(LogJournalEntity logJournalEntity) => AlarmListView.ScrollTo(logJournalEntity, ScrollToPosition.End, true);
	}
}
