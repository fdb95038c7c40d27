using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// The layout the app's small dialogs share: a white card with a blue title bar bound to the
    /// page's Title, a body and an optional footer button.
    /// </summary>
    internal static class DialogParts
    {
        internal static View Card(PopupPage page, View body, View footer = null)
        {
            var title = new Label { FontSize = 18, TextColor = Color.White, VerticalOptions = LayoutOptions.CenterAndExpand };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Page.Title), source: page));
            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(new StackLayout { Padding = new Thickness(25, 0), HeightRequest = 60, BackgroundColor = Color.FromHex("#0072BA"), Children = { title } });
            layout.Children.Add(new ScrollView { Content = body });
            if (footer != null)
            {
                layout.Children.Add(footer);
            }

            return new Frame { Padding = 0, CornerRadius = 0, HasShadow = false, BackgroundColor = Color.White, VerticalOptions = LayoutOptions.Center, Content = layout };
        }

        internal static Label Text(PopupPage page, string path) =>
            Bound(new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.Black }, Label.TextProperty, page, path);

        internal static T Bound<T>(T view, BindableProperty property, object source, string path) where T : BindableObject
        {
            view.SetBinding(property, new Binding(path, source: source));
            return view;
        }

        /// <summary>
        /// A footer button that first closes the dialog and then runs the command read from the
        /// dialog at that moment; a second tap while closing does nothing.
        /// </summary>
        internal static Button CloseButton(PopupPage page, string textPath, Func<ICommand> command)
        {
            var button = Bound(new Button { BackgroundColor = Color.White, TextColor = Color.FromHex("#0072BA"), CornerRadius = 0, HeightRequest = 60 }, Button.TextProperty, page, textPath);
            var closing = false;
            button.Clicked += async (sender, e) =>
            {
                if (closing)
                {
                    return;
                }

                closing = true;
                await CloseAsync(page);
                command()?.Execute(null);
            };
            return button;
        }

        /// <summary>
        /// Removes the dialog when it is still on the popup stack, so a dialog its owner already
        /// removed is left alone.
        /// </summary>
        internal static async Task CloseAsync(PopupPage page)
        {
            if (PopupNavigation.Instance.PopupStack.Contains(page))
            {
                await PopupNavigation.Instance.RemovePageAsync(page, false);
            }
        }

        internal static BindableProperty Create<TOwner>(string name, Type type, object defaultValue = null, BindableProperty.BindingPropertyChangedDelegate changed = null) =>
            BindableProperty.Create(name, type, typeof(TOwner), defaultValue, BindingMode.OneWay, null, changed);
    }
}
