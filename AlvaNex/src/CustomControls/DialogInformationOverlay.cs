/*
 * Popup page that shows a caller-supplied ContentView inside a dialog whose title label tracks the
 * page's Title. Setting View triggers the property-changed callback, which copies the view into
 * the _contentView placeholder.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.CustomControls
{
    public partial class DialogInformationOverlay : PopupPage
    {

        /// <summary>
        /// The view property
        /// </summary>
        public static readonly BindableProperty ViewProperty = BindableProperty.Create(
            nameof(View),
            typeof(ContentView),
            typeof(DialogInformationOverlay),
            null,
            BindingMode.TwoWay,
            null, (bindableObject, oldValue, newValue) =>
            {
                var control =
                    (DialogInformationOverlay) bindableObject;
                // Runs whenever View changes, so setting it back to null empties the placeholder.
                control.DrawView();
            });

        /// <summary>
        /// The view shown in the dialog
        /// </summary>
        public ContentView View
        {
            get { return (ContentView)this.GetValue(ViewProperty); }
            set { this.SetValue(ViewProperty, value); }
        }

        public DialogInformationOverlay()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates _title; binding to this keeps the
            // label in sync with later Title changes.
            _title.SetBinding(Label.TextProperty, new Binding("Title", source: this));
        }

        protected override bool OnBackButtonPressed()
        {
            // Reporting the press as handled keeps the back button from closing the dialog.
            return true;
        }

        private void DrawView()
        {
            _contentView.Content = View;
        }

        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Pops the top-most popup with animation, which is this page only while it is on top.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
