/*
 * Code-behind for a XAML page whose constructor builds the UI its markup declares.
 */
using System.Diagnostics.CodeAnalysis;

namespace AlvaNex.Views.Cockpit.ControlUnit
{
    [ExcludeFromCodeCoverage]
    public partial class CockpitControlUnitLogPage : MobileContentPageBase
    {
        public CockpitControlUnitLogPage()
        {
            // Loads the XAML markup, so named elements stay unset until this call returns.
            InitializeComponent();
        }
    }
}
