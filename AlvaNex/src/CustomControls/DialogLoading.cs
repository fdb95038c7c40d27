/*
 * Shows a running activity indicator above a text inside the shared card, with one footer button
 * labelled by ButtonText. Tapping the button closes the popup, then runs ButtonCommand as read at
 * that moment. Background taps and the back button leave the popup open, so it goes only through
 * that button or through code that removes it.
 */
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A busy popup with a text and a cancel button; the button closes the popup and then runs
    /// ButtonCommand.
    /// </summary>
    public class DialogLoading : PopupPage
    {
        public static readonly BindableProperty ContentTextProperty = DialogParts.Create<DialogLoading>(nameof(ContentText), typeof(string), string.Empty);
        public static readonly BindableProperty ButtonTextProperty = DialogParts.Create<DialogLoading>(nameof(ButtonText), typeof(string), string.Empty);
        public static readonly BindableProperty ButtonCommandProperty = DialogParts.Create<DialogLoading>(nameof(ButtonCommand), typeof(ICommand));

        public DialogLoading()
        {
            Padding = new Thickness(25, 50);
            CloseWhenBackgroundIsClicked = false;
            var body = new StackLayout
            {
                Padding = new Thickness(40, 20),
                Spacing = 10,
                Children = { new ActivityIndicator { IsRunning = true, Color = Color.FromHex("#0072BA") }, DialogParts.Text(this, nameof(ContentText)) }
            };
            // The lambda reads ButtonCommand at click time, so a command set after the dialog is
            // built is still run.
            Content = DialogParts.Card(this, body, DialogParts.CloseButton(this, nameof(ButtonText), () => ButtonCommand));
        }

        public string ContentText
        {
            get => (string)GetValue(ContentTextProperty);
            set => SetValue(ContentTextProperty, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public ICommand ButtonCommand
        {
            get => (ICommand)GetValue(ButtonCommandProperty);
            set => SetValue(ButtonCommandProperty, value);
        }

        /// <summary>
        /// Returning true consumes the back press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
