/*
 * Content view that initializes whatever view model it is bound to, each time its binding context
 * changes.
 */
using System.Diagnostics.CodeAnalysis;
using AlvaNex.ViewModels.Dismessa;
using AlvaNex.ViewModels;
using Prism.Ioc;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using DynamicData.Binding;
using ReactiveUI.XamForms;
using AlvaNex.Common.Navigation;
using AlvaNex.Managers;


namespace AlvaNex.Views.Dismessa
{
    [ExcludeFromCodeCoverage]
    public partial class DismessaCockpitView : ContentView
    {
        public DismessaCockpitView()
        {
            InitializeComponent();
            // Runs on every binding context change, so a reused view re-initializes each new
            // context; contexts that are not IViewModel are skipped, and InitializeAsync gets a
            // null first argument and empty NavigationParameters.
            BindingContextChanged += (s, e) =>
            {
                (BindingContext as IViewModel)?.InitializeAsync(null, new NavigationParameters());
            };
        }
    }
}
