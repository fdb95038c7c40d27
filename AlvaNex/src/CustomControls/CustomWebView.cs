/*
 * Extends WebView so that each change of Uri is assigned as the view's Source and loads that
 * address. PageNumber and HighlightedText are only stored here as bindable values; nothing in this
 * class reads them.
 */
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// Shows the document at Uri; PageNumber and HighlightedText tell the platform viewer which
    /// page to open and which text to mark.
    /// </summary>
    public class CustomWebView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(CustomWebView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomWebView)bindable).Source = (string)newValue);
        /// <summary>
        /// Typed long with a default of 0, so a bound value must be a long.
        /// </summary>
        public static readonly BindableProperty PageNumberProperty = BindableProperty.Create(nameof(PageNumber), typeof(long), typeof(CustomWebView), 0L);
        public static readonly BindableProperty HighlightedTextProperty = BindableProperty.Create(nameof(HighlightedText), typeof(string), typeof(CustomWebView));

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public long PageNumber
        {
            get => (long)GetValue(PageNumberProperty);
            set => SetValue(PageNumberProperty, value);
        }

        public string HighlightedText
        {
            get => (string)GetValue(HighlightedTextProperty);
            set => SetValue(HighlightedTextProperty, value);
        }
    }
}
