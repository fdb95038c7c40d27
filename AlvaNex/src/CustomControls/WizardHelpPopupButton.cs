/*
 * An image button that opens a popup dialog when clicked, showing a view taken from the
 * application's resource dictionary. Two bindable strings drive it: ViewResource is the resource
 * key and Title is the dialog title. A click with no key does nothing. Otherwise it looks up the
 * resource, casts it to ContentView and pushes the dialog through the Rg.Plugins.Popup navigation
 * service.
 */
using System;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    public class WizardHelpPopupButton : ImageButton
    {
        public static readonly BindableProperty ViewResourceProperty =
            BindableProperty.Create(nameof(View), typeof(string), typeof(WizardHelpPopupButton),
                string.Empty, defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(WizardHelpPopupButton),
                string.Empty, defaultBindingMode: BindingMode.TwoWay, propertyChanged: null);

        public string ViewResource
        {
            get => (string) GetValue(ViewResourceProperty);
            set => SetValue(ViewResourceProperty, value);
        }

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public WizardHelpPopupButton()
        {
            // The handler is wired in the constructor, so every instance responds to clicks
            // without any XAML event hookup.
            Clicked += WizardHelpPopupButton_Clicked;
        }

        private async void WizardHelpPopupButton_Clicked(object sender, EventArgs e)
        {
            // A null or empty key means there is nothing to show, so no dialog is built.
            if (string.IsNullOrEmpty(ViewResource))
            {
                return;
            }

            var popup = new DialogInformationOverlay
            {
                Title = Title
            };

            var resource = Application.Current.Resources[ViewResource];

            // The resource must be a ContentView; any other type makes this cast throw inside the
            // async void handler.
            popup.View = (ContentView) resource;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
        }
    }
}
