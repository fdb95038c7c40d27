/*
 * Shows a popup list of strings that the user picks from. Items passed in through ItemsSource go
 * straight to the inner ListView, and that ListView's selected item is two-way bound to
 * SelectedValue, so picking a row and setting the property from code stay in step. Both buttons
 * close the popup through ExecuteBackCommand. The second button first reports SelectedValue
 * through ItemSelectedPropertyChanged.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogListOverlay : PopupPage
    {
        public delegate void CloseDialogEventHandler();

        public delegate void ItemSelectedEventHandler(string selectedItem);

        public event ItemSelectedEventHandler ItemSelectedPropertyChanged;

        public event CloseDialogEventHandler CloseDialogPropertyChanged;

        /// <summary>
        /// Set true in the constructor and cleared on the first pop and never set back, so each
        /// instance calls PopAsync at most once however many times the buttons are pressed.
        /// </summary>
        bool _canBackPopup;

        /// <summary>
        /// The list is not bound to the ListView; each new value is copied to it in
        /// OnItemSourceChanged.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(System.Collections.IList), typeof(DialogListOverlay), null, BindingMode.OneWay, null, (BindableObject bindableObject, object oldValue, object newValue) =>
        {
            ((DialogListOverlay)bindableObject).OnItemSourceChanged();
        });
        public System.Collections.IList ItemsSource
        {
            get { return (System.Collections.IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create("SelectedValue", typeof(string), typeof(DialogListOverlay), string.Empty, BindingMode.TwoWay, null, (BindableObject bindableObject, object oldValue, object newValue) =>
            {
                ((DialogListOverlay)bindableObject).OnSelectedValueChanged();
            });
        public string SelectedValue
        {
            get { return (string)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public DialogListOverlay()
        {
            InitializeComponent();
            // With this binding, a row tap updates SelectedValue, and setting SelectedValue also
            // selects and scrolls to the row.
            _lvwSelector.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedValue", BindingMode.TwoWay, source: this));
            _title.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.Default, source: this));
            _canBackPopup = true;

        }

        void OnItemSourceChanged()
        {
            _lvwSelector.ItemsSource = ItemsSource;
        }

        void OnSelectedValueChanged()
        {
            // Centres the list on the matching row without animation whenever the value changes,
            // including after a tap.
            _lvwSelector.ScrollTo(SelectedValue, ScrollToPosition.Center, false);
        }

        public async void button1_Clicked(object sender, System.EventArgs e)
        {
            await ExecuteBackCommand();
        }

        private async System.Threading.Tasks.Task ExecuteBackCommand()
        {
            // Raised before the guard, so every call fires it, even after the popup has already
            // been popped.
            CloseDialogPropertyChanged?.Invoke();

            if (_canBackPopup)
            {
                _canBackPopup = false;
                await PopupNavigation.Instance.PopAsync(true);
            }
        }

        public async void button2_Clicked(object sender, System.EventArgs e)
        {
            // Reports the selection before closing, while the popup is still on the stack.
            ItemSelectedPropertyChanged?.Invoke(SelectedValue);
            await ExecuteBackCommand();
        }
    }
}
