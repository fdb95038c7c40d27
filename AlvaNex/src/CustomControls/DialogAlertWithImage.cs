/*
 * Shows an image above a text in the shared card with no footer, so nothing in the dialog closes
 * it. Background taps and the back button are ignored, and the popup stays until code removes it
 * from the popup stack.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A progress popup with an image and a text and no button; its owner removes it.
    /// </summary>
    public class DialogAlertWithImage : PopupPage
    {
        public static readonly BindableProperty ContentTextProperty = DialogParts.Create<DialogAlertWithImage>(nameof(ContentText), typeof(string), string.Empty);
        /// <summary>
        /// A null or empty name only clears the source; the image itself stays in the layout.
        /// </summary>
        public static readonly BindableProperty ImageSourceTextProperty = DialogParts.Create<DialogAlertWithImage>(nameof(ImageSourceText), typeof(string), null,
            (bindable, oldValue, newValue) => ((DialogAlertWithImage)bindable)._image.Source = string.IsNullOrEmpty((string)newValue) ? null : ImageSource.FromFile((string)newValue));

        /// <summary>
        /// Keeps its requested height of 60 even without a source, so the text below does not move
        /// when the image is cleared.
        /// </summary>
        private readonly Image _image = new Image { HeightRequest = 60 };

        public DialogAlertWithImage()
        {
            Padding = new Thickness(25, 50);
            CloseWhenBackgroundIsClicked = false;
            var body = new StackLayout { Padding = new Thickness(40, 20), Spacing = 10, Children = { _image, DialogParts.Text(this, nameof(ContentText)) } };
            Content = DialogParts.Card(this, body);
        }

        public string ContentText
        {
            get => (string)GetValue(ContentTextProperty);
            set => SetValue(ContentTextProperty, value);
        }

        public string ImageSourceText
        {
            get => (string)GetValue(ImageSourceTextProperty);
            set => SetValue(ImageSourceTextProperty, value);
        }

        /// <summary>
        /// Returning true consumes the back press, so the popup stays open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
