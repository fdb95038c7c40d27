using System;
using System.Globalization;
using AlvaNex.Localization.Resources;
using Plugin.Multilingual;
using Xamarin.Forms;

namespace AlvaNex.Converters
{
    /// <summary>
    /// The number of characters of a text.
    /// </summary>
    public class CharCounter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as string)?.Length ?? 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Empty remarks show the "no remarks" text.
    /// </summary>
    public class NullOrEmptyRemarksConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value as string) ? AppResources.Pump_Replacement_Detail_Page_No_Remarks_Here : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A resource key as its text in the app's language; an unknown key is shown as it is.
    /// </summary>
    public class TextToResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value as string;
            return string.IsNullOrEmpty(key)
                ? key
                : AppResources.ResourceManager.GetString(key, CrossMultilingual.Current.CurrentCultureInfo) ?? key;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// "FILTER NAME" as "Filter name".
    /// </summary>
    public class UpperToNormalCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1).ToLower();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Unix seconds as local date and time.
    /// </summary>
    public class UnixTimestampToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value == null ? string.Empty : DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt64(value)).LocalDateTime.ToString("dd.MM.yyyy - HH:mm");

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A whole-number setting as text for an entry, and the typed text back as that number;
    /// text that is not a number leaves the value unchanged.
    /// </summary>
    public class MeterDecimalFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value == null ? string.Empty : System.Convert.ToDecimal(value).ToString("0.##", culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            decimal.TryParse(value as string, NumberStyles.Number, culture, out var number)
                ? System.Convert.ChangeType(Math.Round(number), targetType)
                : Binding.DoNothing;
    }
}
