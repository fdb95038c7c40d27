/*
 * Shows a popup dialog with a title, a message and two buttons. The text values are bindable
 * properties that the constructor binds onto the named XAML elements. Each button closes the popup
 * and then runs its own command. A flag lets only the first button press pop the page, and the
 * hardware back button is swallowed, so the dialog closes only through its buttons.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlvaNex.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogAlert : PopupPage
    {
        /// <summary>
        /// Starts true in the constructor and is cleared on the first close request, and nothing
        /// sets it back. So each instance pops itself at most once, and later taps do nothing.
        /// </summary>
        private bool _canBackPopup;

        //LeftButtonText
        public static readonly BindableProperty LeftButtonTextProperty =
            BindableProperty.Create("LeftButtonText", typeof(string), typeof(DialogAlert), string.Empty,
                BindingMode.OneWay, null, null, null, null, null);
        public string LeftButtonText
        {
            get => ((string)GetValue(LeftButtonTextProperty));
            set => SetValue(LeftButtonTextProperty, value);
        }

        //LeftButtonCommand
        public static readonly BindableProperty LeftButtonCommandProperty =
            BindableProperty.Create("LeftButtonCommand", typeof(ICommand), typeof(DialogAlert), null,
                BindingMode.OneWay, null, null, null, null, null);
        public ICommand LeftButtonCommand
        {
            get => ((ICommand)GetValue(LeftButtonCommandProperty));
            set => SetValue(LeftButtonCommandProperty, value);
        }

        //RightButtonText
        public static readonly BindableProperty RightButtonTextProperty =
            BindableProperty.Create("RightButtonText", typeof(string), typeof(DialogAlert), string.Empty,
                BindingMode.OneWay, null, null, null, null, null);
        public string RightButtonText
        {
            get => ((string)GetValue(RightButtonTextProperty));
            set => SetValue(RightButtonTextProperty, value);
        }

        //RightButtonCommand
        public static readonly BindableProperty RightButtonCommandProperty =
            BindableProperty.Create("RightButtonCommand", typeof(ICommand), typeof(DialogAlert), null,
                BindingMode.OneWay, null, null, null, null, null);
        public ICommand RightButtonCommand
        {
            get => ((ICommand)GetValue(RightButtonCommandProperty));
            set => SetValue(RightButtonCommandProperty, value);
        }

        //ContentText
        public static readonly BindableProperty ContentTextProperty =
            BindableProperty.Create("ContentText", typeof(string), typeof(DialogAlert), string.Empty,
                BindingMode.OneWay, null, null, null, null, null);
        public string ContentText
        {
            get => ((string)GetValue(ContentTextProperty));
            set => SetValue(ContentTextProperty, value);
        }

        public DialogAlert()
        {
            InitializeComponent();
            // Each binding uses this page as its source rather than the BindingContext, so the
            // labels follow the page's own properties. Title is the property inherited from the
            // page.
            _title.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.Default, null, null, null, this));
            _leftButton.SetBinding(Button.TextProperty, new Binding("LeftButtonText", BindingMode.Default, null, null, null, this));
            _rightButton.SetBinding(Button.TextProperty, new Binding("RightButtonText", BindingMode.Default, null, null, null, this));
            _contentTextLabel.SetBinding(Label.TextProperty, new Binding("ContentText", BindingMode.Default, null, null, null, this));
            _canBackPopup = true;
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the popup stays open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// The flag is cleared before awaiting, so a tap that arrives during the animated pop sees
        /// false and returns early.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteBackCommand()
        {
            if (_canBackPopup)
            {
                _canBackPopup = false;
                await PopupNavigation.Instance.PopAsync(true);
            }
        }

        /// <summary>
        /// The command runs only after the pop has finished, with a null parameter. If no command
        /// is set, the button just closes the dialog.
        /// </summary>
        private async void _leftButton_Clicked(object sender, EventArgs e)
        {
            if (!_canBackPopup)
                return;
            await ExecuteBackCommand();
            LeftButtonCommand?.Execute(null);
        }

        /// <summary>
        /// Mirrors the left handler for the right button and its command.
        /// </summary>
        private async void _rightButton_Clicked(object sender, EventArgs e)
        {
            if (!_canBackPopup)
                return;
            await ExecuteBackCommand();
            RightButtonCommand?.Execute(null);
        }
    }
}
