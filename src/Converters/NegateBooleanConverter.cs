/*
 * A binding converter that inverts a bool in both directions. A null or non-bool value makes the
 * cast throw.
 */
using System.Globalization;

namespace CynoTo.Converters
{
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
                        => !(bool)value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => !(bool)value;
    }
}
