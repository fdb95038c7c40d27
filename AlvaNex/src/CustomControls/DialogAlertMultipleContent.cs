/*
 * Stacks two centred labels, bound to ContentText1 and ContentText2, inside the shared DialogParts
 * card, with one footer button labelled by ButtonText. The button's command function returns null,
 * so tapping it only closes the popup. Background taps and the back button leave the popup open.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A message popup with two paragraphs and a button that closes it.
    /// </summary>
    public class DialogAlertMultipleContent : PopupPage
    {
        public static readonly BindableProperty ContentText1Property = DialogParts.Create<DialogAlertMultipleContent>(nameof(ContentText1), typeof(string), string.Empty);
        public static readonly BindableProperty ContentText2Property = DialogParts.Create<DialogAlertMultipleContent>(nameof(ContentText2), typeof(string), string.Empty);
        public static readonly BindableProperty ButtonTextProperty = DialogParts.Create<DialogAlertMultipleContent>(nameof(ButtonText), typeof(string), string.Empty);

        public DialogAlertMultipleContent()
        {
            Padding = new Thickness(25, 50);
            CloseWhenBackgroundIsClicked = false;
            // The card puts this body in a ScrollView, so long paragraphs scroll while the button
            // stays below them.
            var body = new StackLayout
            {
                Padding = new Thickness(40, 20),
                Spacing = 10,
                Children = { DialogParts.Text(this, nameof(ContentText1)), DialogParts.Text(this, nameof(ContentText2)) }
            };
            // The command function yields null, so the close button runs nothing after closing.
            Content = DialogParts.Card(this, body, DialogParts.CloseButton(this, nameof(ButtonText), () => null));
        }

        public string ContentText1
        {
            get => (string)GetValue(ContentText1Property);
            set => SetValue(ContentText1Property, value);
        }

        public string ContentText2
        {
            get => (string)GetValue(ContentText2Property);
            set => SetValue(ContentText2Property, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        /// <summary>
        /// Returning true consumes the back press, so only the button closes the popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
