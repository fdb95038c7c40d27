// Stand-in for Xamarin.CommunityToolkit: InvertedBoolConverter turns true into false and back.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;
    }
}
