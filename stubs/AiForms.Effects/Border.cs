// Stand-in for AiForms.Effects: the Border attached properties the XAML sets (a drawn border on the phone).
using Xamarin.Forms;

namespace AiForms.Effects
{
    public static class Border
    {
        /// <summary>
        /// Setting On attaches no effect here, unlike AiForms.Effects, which adds its border effect
        /// to the view when On turns true.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached("On", typeof(bool), typeof(Border), false);
        public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached("Color", typeof(Color), typeof(Border), Color.Default);
        public static readonly BindableProperty WidthProperty = BindableProperty.CreateAttached("Width", typeof(double), typeof(Border), 0d);
        public static readonly BindableProperty RadiusProperty = BindableProperty.CreateAttached("Radius", typeof(double), typeof(Border), 0d);

        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);
        public static void SetOn(BindableObject view, bool value) => view.SetValue(OnProperty, value);
        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);
        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);
        public static double GetWidth(BindableObject view) => (double)view.GetValue(WidthProperty);
        public static void SetWidth(BindableObject view, double value) => view.SetValue(WidthProperty, value);
        public static double GetRadius(BindableObject view) => (double)view.GetValue(RadiusProperty);
        public static void SetRadius(BindableObject view, double value) => view.SetValue(RadiusProperty, value);
    }
}
