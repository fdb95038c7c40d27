/*
 * Draws a row of small round dots that shows wizard progress inside the stackIndicator layout
 * declared in the XAML. MaxIndicator sets the number of dots. SelectedIndex sets how many leading
 * dots are blue, and the rest are grey. A change to either bindable property rebuilds the whole
 * row from scratch.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WizardInstallerIndicator
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(WizardInstallerIndicator), 0, defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldVal, newVal) => { ((WizardInstallerIndicator)bindable).UpdateSelectedIndex((int)newVal); });

        public static readonly BindableProperty MaxIndicatorProperty =
            BindableProperty.Create(nameof(MaxIndicator), typeof(int), typeof(WizardInstallerIndicator), 1,
                propertyChanged: (bindable, oldVal, newVal) => { ((WizardInstallerIndicator)bindable).UpdateMaxIndicator(); }, defaultBindingMode: BindingMode.OneWay);
        public int MaxIndicator
        {
            get => (int)GetValue(MaxIndicatorProperty);
            set => SetValue(MaxIndicatorProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }
        public WizardInstallerIndicator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs from SelectedIndex's propertyChanged callback, so it writes back the value just
        /// stored and then redraws.
        /// </summary>
        private void UpdateSelectedIndex(int newVal)
        {
            SelectedIndex = newVal;
            UpdateMaxIndicator();
        }

        private void UpdateMaxIndicator()
        {
            // Clearing first keeps a redraw from appending dots after the old ones.
            stackIndicator.Children.Clear();
            // If MaxIndicator is zero or negative, the loop does not run and the row stays empty.
            for (var i = 0; i < MaxIndicator; i++)
            {
                var boxview = new BoxView
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 5,
                    HeightRequest = 5,
                    CornerRadius = 2.5
                };

                // For example, MaxIndicator 4 and SelectedIndex 2 give dots 0 and 1 blue and dots
                // 2 and 3 grey. SelectedIndex 0 makes every dot grey, and any value of 4 or more
                // makes every dot blue.
                if (i >= SelectedIndex)
                {
                    boxview.BackgroundColor = Color.FromHex("#a5a5a5");
                }
                else
                {
                    boxview.BackgroundColor = Color.FromHex("#0072ba");
                }

                stackIndicator.Children.Add(boxview);
            }
        }
    }
}
