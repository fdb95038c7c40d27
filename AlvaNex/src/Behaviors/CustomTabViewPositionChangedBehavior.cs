/*
 * Keeps a CustomTabViewControl's tab headers in step with its selected position. It subscribes to
 * PositionChanged when attached and unsubscribes when detached. On each change it restyles every
 * header in ItemSource.
 */
using AlvaNex.CustomControls;
using Xamarin.Forms;

namespace AlvaNex.Behaviors
{
    /// <summary>
    /// Shows the selected tab's header in bold and every other header in the regular font.
    /// </summary>
    public class CustomTabViewPositionChangedBehavior : Behavior<CustomTabViewControl>
    {
        protected override void OnAttachedTo(CustomTabViewControl bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PositionChanged += OnPositionChanged;
        }

        protected override void OnDetachingFrom(CustomTabViewControl bindable)
        {
            bindable.PositionChanged -= OnPositionChanged;
            base.OnDetachingFrom(bindable);
        }

        private static void OnPositionChanged(object sender, CustomControls.PositionChangedEventArgs e)
        {
            var tabs = ((CustomTabViewControl)sender).ItemSource;
            for (var i = 0; i < tabs.Count; i++)
            {
                var selected = i == e.NewPosition;
                tabs[i].HeaderTabTextFontAttributes = selected ? FontAttributes.Bold : FontAttributes.None;
                // The font family is looked up by key in the app resources, and a missing key
                // throws. With four tabs and NewPosition 2, tab 2 gets "HelveticaNeue-Bold" and
                // tabs 0, 1 and 3 get "HelveticaNeue".
                tabs[i].HeaderTabTextFontFamily = Application.Current.Resources[selected ? "HelveticaNeue-Bold" : "HelveticaNeue"].ToString();
            }
        }
    }
}
