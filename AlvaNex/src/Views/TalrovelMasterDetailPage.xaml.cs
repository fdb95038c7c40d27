using System.Diagnostics.CodeAnalysis;
using AlvaNex.Events;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views
{
    /// <summary>
    /// The app's frame: the hamburger menu as master, the screens as detail. The hamburger icon
    /// opens or closes the menu and choosing an item closes it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TalrovelMasterDetailPage : MasterDetailPage
    {
        public TalrovelMasterDetailPage()
        {
            InitializeComponent();
            var eventAggregator = App.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<HamburgerTappedEvent>().Subscribe(OnHamburgerTapped);
            eventAggregator.GetEvent<HamburgerHideEvent>().Subscribe(OnHamburgerHide);
        }

        private void OnHamburgerTapped()
        {
            IsPresented = !IsPresented;
        }

        private void OnHamburgerHide()
        {
            IsPresented = false;
        }
    }
}
