using AlvaNex.Common;
using AlvaNex.ItemModels;
using AlvaNex.Resources;
using AlvaNex.ViewModels;
using AlvaNex.ViewModels.Dismessa;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.Views.Dismessa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DismessaConfigurationDetailPage : MobileContentPageBase
    {
    }
}
