using System;
using System.Collections;
using System.Globalization;
using AlvaNex.CustomControls;
using Xamarin.Forms;

namespace AlvaNex.Converters
{
    /// <summary>
    /// A list tap as the tapped item, so the command gets the data object.
    /// </summary>
    public class ItemTappedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as ItemTappedEventArgs)?.Item;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Hands the event arguments on as they are.
    /// </summary>
    public class EventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// true for the last item of the BindableStackList given as parameter, so its separator can
    /// be hidden.
    /// </summary>
    public class BindableStackListLastItemBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IList items = (parameter as BindableStackList)?.ItemsSource;
            return items != null && items.Count > 0 && Equals(items[items.Count - 1], value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
