/*
 * Builds a message popup from the shared card: a hidden image above a label bound to ContentText,
 * and one footer button labelled by ButtonText. Tapping the button closes the popup, then runs
 * ButtonCommand as read at that moment. The image shows only while ImageSourceText holds a
 * non-empty file name, through ShowImage. Create fills the button text, message and page Title,
 * which the card shows in its title bar.
 */
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A message popup with an optional image and one button; the button closes the popup and
    /// then runs ButtonCommand.
    /// </summary>
    public class DialogAlertSingle : PopupPage
    {
        public static readonly BindableProperty ContentTextProperty = DialogParts.Create<DialogAlertSingle>(nameof(ContentText), typeof(string), string.Empty);
        public static readonly BindableProperty ButtonTextProperty = DialogParts.Create<DialogAlertSingle>(nameof(ButtonText), typeof(string), string.Empty);
        public static readonly BindableProperty ButtonCommandProperty = DialogParts.Create<DialogAlertSingle>(nameof(ButtonCommand), typeof(ICommand));
        /// <summary>
        /// The callback runs on every change, so clearing the name later hides the image again.
        /// </summary>
        public static readonly BindableProperty ImageSourceTextProperty = DialogParts.Create<DialogAlertSingle>(nameof(ImageSourceText), typeof(string), null,
            (bindable, oldValue, newValue) => ((DialogAlertSingle)bindable).ShowImage((string)newValue));

        /// <summary>
        /// Starts hidden because ImageSourceText defaults to null and the callback does not run for
        /// a default value.
        /// </summary>
        private readonly Image _image = new Image { HeightRequest = 60, IsVisible = false };

        public DialogAlertSingle()
        {
            Padding = new Thickness(25, 50);
            CloseWhenBackgroundIsClicked = false;
            var body = new StackLayout { Padding = new Thickness(40, 20), Spacing = 10, Children = { _image, DialogParts.Text(this, nameof(ContentText)) } };
            // The lambda reads ButtonCommand when tapped, so a command set after construction is
            // used.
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
        /// File name of the image shown above the text; none when empty.
        /// </summary>
        public string ImageSourceText
        {
            get => (string)GetValue(ImageSourceTextProperty);
            set => SetValue(ImageSourceTextProperty, value);
        }

        /// <summary>
        /// Argument order is button text, message, then title; no command or image is set, so the
        /// button only closes the popup.
        /// </summary>
        public static DialogAlertSingle Create(string buttonText, string contentText, string title)
        {
            return new DialogAlertSingle { ButtonText = buttonText, ContentText = contentText, Title = title };
        }

        protected override bool OnBackButtonPressed()
        {
            // Only the button closes the popup.
            return true;
        }

        /// <summary>
        /// E.g. null or "" hides the image and clears its source, while a file name shows it and
        /// loads that file.
        /// </summary>
        private void ShowImage(string source)
        {
            _image.IsVisible = !string.IsNullOrEmpty(source);
            _image.Source = _image.IsVisible ? ImageSource.FromFile(source) : null;
        }
    }
}
