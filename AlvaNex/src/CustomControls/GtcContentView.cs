/*
 * Wraps a WebView that fills the whole view and assigns each new Url to the web view's Source, so
 * setting Url loads that page.
 */
using Xamarin.Forms;

namespace AlvaNex.CustomControls
{
    /// <summary>
    /// Shows the terms of use web page at Url.
    /// </summary>
    public class GtcContentView : ContentView
    {
        public static readonly BindableProperty UrlProperty = BindableProperty.Create(nameof(Url), typeof(string), typeof(GtcContentView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((GtcContentView)bindable)._webView.Source = (string)newValue);

        /// <summary>
        /// Fill-and-expand options let the web page take all the space its parent gives this view.
        /// </summary>
        private readonly WebView _webView = new WebView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

        public GtcContentView()
        {
            Content = _webView;
        }

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }
    }
}
