/*
 * Builds a tappable tile from Xamarin.Forms views. The constructor creates an image, a label and a
 * tap recognizer, and binds each one to this control's own bindable properties, so setting
 * Command, ImageSource or Text on the tile, directly or through a binding, updates the inner view.
 * The tap recognizer is attached to the outer frame, so a tap anywhere on the tile runs the
 * command, not just a tap on the icon or caption.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// A dashboard tile: an icon above a caption; tapping it runs Command.
    /// </summary>
    public class HomePageTile : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(HomePageTile));
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(HomePageTile));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(HomePageTile), string.Empty);

        public HomePageTile()
        {
            var image = new Image { HeightRequest = 30, HorizontalOptions = LayoutOptions.Center };
            // Passing source: this makes the tile itself the binding source instead of the
            // inherited BindingContext, so the image follows ImageSource even when the tile sits
            // on a page bound to a view model.
            image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
            var label = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.Black };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            Content = new Frame
            {
                Padding = 5,
                CornerRadius = 0,
                HasShadow = false,
                BackgroundColor = Color.White,
                Content = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { image, label } },
                GestureRecognizers = { tap }
            };
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
