// Stand-in for UXDivers.Effects: the shadow attached properties the XAML styles set (a drawn shadow on the phone).
using Xamarin.Forms;

namespace UXDivers.Effects
{
    public static class Effects
    {
        public static readonly BindableProperty ShadowProperty = BindableProperty.CreateAttached("Shadow", typeof(bool), typeof(Effects), false);
        public static readonly BindableProperty ShadowSizeProperty = BindableProperty.CreateAttached("ShadowSize", typeof(double), typeof(Effects), 0d);
        public static readonly BindableProperty ShadowIOSColorProperty = BindableProperty.CreateAttached("ShadowIOSColor", typeof(Color), typeof(Effects), Color.Default);

        public static bool GetShadow(BindableObject view) => (bool)view.GetValue(ShadowProperty);
        public static void SetShadow(BindableObject view, bool value) => view.SetValue(ShadowProperty, value);
        public static double GetShadowSize(BindableObject view) => (double)view.GetValue(ShadowSizeProperty);
        public static void SetShadowSize(BindableObject view, double value) => view.SetValue(ShadowSizeProperty, value);
        public static Color GetShadowIOSColor(BindableObject view) => (Color)view.GetValue(ShadowIOSColorProperty);
        public static void SetShadowIOSColor(BindableObject view, Color value) => view.SetValue(ShadowIOSColorProperty, value);
    }
}
