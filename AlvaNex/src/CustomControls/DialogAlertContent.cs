/*
 * Builds a popup page from the shared DialogParts card: the value of View goes into a padded
 * ContentView body, with two equal-width footer buttons in a grid below it. Both buttons come from
 * DialogParts.CloseButton, so each closes the popup first; only the left one runs a command, taken
 * from LeftButtonCommand at click time. Neither background taps nor the back button close it.
 */
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A popup showing View with two buttons; both close the popup, and the left one then runs
    /// LeftButtonCommand.
    /// </summary>
    public class DialogAlertContent : PopupPage
    {
        public static readonly BindableProperty LeftButtonTextProperty = DialogParts.Create<DialogAlertContent>(nameof(LeftButtonText), typeof(string), string.Empty);
        public static readonly BindableProperty RightButtonTextProperty = DialogParts.Create<DialogAlertContent>(nameof(RightButtonText), typeof(string), string.Empty);
        public static readonly BindableProperty LeftButtonCommandProperty = DialogParts.Create<DialogAlertContent>(nameof(LeftButtonCommand), typeof(ICommand));
        /// <summary>
        /// The callback puts the new view into the body, so replacing View swaps what the dialog
        /// shows.
        /// </summary>
        public static readonly BindableProperty ViewProperty = DialogParts.Create<DialogAlertContent>(nameof(View), typeof(View), null,
            (bindable, oldValue, newValue) => ((DialogAlertContent)bindable)._content.Content = (View)newValue);

        private readonly ContentView _content = new ContentView { Padding = new Thickness(25, 20) };

        public DialogAlertContent()
        {
            Padding = new Thickness(25, 50);
            CloseWhenBackgroundIsClicked = false;
            // The 1-unit column spacing and top padding over a translucent black background show
            // as thin lines above and between the two white buttons.
            var buttons = new Grid { ColumnSpacing = 1, BackgroundColor = Color.FromHex("#1A000000"), Padding = new Thickness(0, 1, 0, 0) };
            buttons.ColumnDefinitions.Add(new ColumnDefinition());
            buttons.ColumnDefinitions.Add(new ColumnDefinition());
            // The lambda reads LeftButtonCommand at click time, so a command set after
            // construction is still used.
            buttons.Children.Add(DialogParts.CloseButton(this, nameof(LeftButtonText), () => LeftButtonCommand), 0, 0);
            // The right button only closes the popup.
            buttons.Children.Add(DialogParts.CloseButton(this, nameof(RightButtonText), () => null), 1, 0);
            Content = DialogParts.Card(this, _content, buttons);
        }

        public string LeftButtonText
        {
            get => (string)GetValue(LeftButtonTextProperty);
            set => SetValue(LeftButtonTextProperty, value);
        }

        public string RightButtonText
        {
            get => (string)GetValue(RightButtonTextProperty);
            set => SetValue(RightButtonTextProperty, value);
        }

        public ICommand LeftButtonCommand
        {
            get => (ICommand)GetValue(LeftButtonCommandProperty);
            set => SetValue(LeftButtonCommandProperty, value);
        }

        public View View
        {
            get => (View)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        /// <summary>
        /// Returning true consumes the back press, so only the buttons close the popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
