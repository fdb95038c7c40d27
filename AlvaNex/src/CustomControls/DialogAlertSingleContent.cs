/*
 * Places the view given in View into a body 400 high inside the shared card, with one footer
 * button labelled by ButtonText. The button closes the popup, then runs ButtonCommand as read at
 * that moment. Background taps and the back button leave the popup open.
 */
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A popup showing View (e.g. the terms web page) with one button; the button closes the
    /// popup and then runs ButtonCommand.
    /// </summary>
    public class DialogAlertSingleContent : PopupPage
    {
        public static readonly BindableProperty ButtonTextProperty = DialogParts.Create<DialogAlertSingleContent>(nameof(ButtonText), typeof(string), string.Empty);
        public static readonly BindableProperty ButtonCommandProperty = DialogParts.Create<DialogAlertSingleContent>(nameof(ButtonCommand), typeof(ICommand));
        /// <summary>
        /// The callback puts the new view into the body, so replacing View swaps the content.
        /// </summary>
        public static readonly BindableProperty ViewProperty = DialogParts.Create<DialogAlertSingleContent>(nameof(View), typeof(View), null,
            (bindable, oldValue, newValue) => ((DialogAlertSingleContent)bindable)._content.Content = (View)newValue);

        /// <summary>
        /// The body keeps a requested height of 400 whatever view is placed in it.
        /// </summary>
        private readonly ContentView _content = new ContentView { HeightRequest = 400 };

        public DialogAlertSingleContent()
        {
            Padding = new Thickness(25, 50);
            CloseWhenBackgroundIsClicked = false;
            // The lambda reads ButtonCommand at click time, so a command set after construction is
            // still run.
            Content = DialogParts.Card(this, _content, DialogParts.CloseButton(this, nameof(ButtonText), () => ButtonCommand));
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

        public View View
        {
            get => (View)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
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
