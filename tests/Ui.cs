using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AlvaNex.Phone;
using Xamarin.Forms;

namespace AlvaNex.Tests
{
    /// <summary>Drives the app the way a user does: finds what is on the screen and taps it.</summary>
    internal static class Ui
    {
        public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "alvanex-tests", Guid.NewGuid().ToString("N"));

        public static PhoneHost Start(string dataFolder = null, string region = "de-CH", string baseUrl = "http://127.0.0.1:5080/")
        {
            var host = PhoneHost.Start(dataFolder ?? NewDataFolder(), region, baseUrl);
            host.Output = _ => { };
            return host;
        }

        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            root.Descendants().OfType<T>().FirstOrDefault(e => match == null || match(e));

        /// <summary>Taps the button, or the view with a tap gesture, whose text is the given one.</summary>
        public static Task Tap(this PhoneHost host, Element root, string text) => host.OnMain(() =>
        {
            var button = Find<Button>(root, b => b.Text == text);
            if (button != null)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            var label = Find<Label>(root, l => l.Text == text) ?? throw new InvalidOperationException($"'{text}' is not on the screen");
            Element element = label;
            while (element is View view && !view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                element = element.Parent;
            }
            var tapped = (View)element ?? throw new InvalidOperationException($"'{text}' cannot be tapped");
            tapped.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(tapped);
        });
    }
}
