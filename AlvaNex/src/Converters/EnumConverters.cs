using System;
using System.Globalization;
using Humanizer;
using Xamarin.Forms;

namespace AlvaNex.Converters
{
    /// <summary>
    /// An on/off enum (0 off, 1 on) as a switch state; the parameter is the enum type to convert
    /// back to.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value != null && System.Convert.ToInt32(value) != 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Enum.ToObject((parameter as Type) ?? targetType, value is bool b && b ? 1 : 0);
    }

    /// <summary>
    /// An enum as its number, and a number back as the target enum.
    /// </summary>
    public class EnumToIntConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value == null ? 0 : System.Convert.ToInt32(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Enum.ToObject(targetType, System.Convert.ToInt32(value));
    }

    /// <summary>
    /// A status value as readable words, e.g. "NoAlarm" as "No alarm".
    /// </summary>
    public class HumanizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Enum e ? e.Humanize() : value?.ToString().Humanize();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
