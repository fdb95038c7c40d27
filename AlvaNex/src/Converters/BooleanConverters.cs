using System;
using System.Globalization;
using Xamarin.Forms;

namespace AlvaNex.Converters
{
    /// <summary>
    /// true becomes false and back.
    /// </summary>
    public class BooleanNotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    /// <summary>
    /// Same as BooleanNotConverter, under the key the Dismessa views use.
    /// </summary>
    public class InvertBoolConverter : BooleanNotConverter
    {
    }

    /// <summary>
    /// true is 1 and false 0; any non-zero number converts back to true.
    /// </summary>
    public class BooleanToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b && b ? 1 : 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value != null && System.Convert.ToInt32(value) != 0;
    }

    /// <summary>
    /// true underlines the text (it has a help text to open).
    /// </summary>
    public class BooleanToUnderlineTextDecorationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && b ? TextDecorations.Underline : TextDecorations.None;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is TextDecorations d && d.HasFlag(TextDecorations.Underline);
    }

    /// <summary>
    /// true when the string has text, so empty values hide their row.
    /// </summary>
    public class StringEmptyToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class IsNotNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class IsNotNullAndWhitespaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrWhiteSpace(value?.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
