/*
 * Code-behind for a help view whose XAML is compiled ahead of time and loaded at construction.
 */
using Xamarin.Forms.Xaml;

namespace AlvaNex.Resources.HelpViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogAlarmWarningItemHelp
    {
        public LogAlarmWarningItemHelp()
        {
            // Builds the elements declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
