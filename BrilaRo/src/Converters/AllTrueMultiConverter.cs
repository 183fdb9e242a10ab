/*
 * Answers a multi-binding with true only when each bound value is a boxed bool true; a null or
 * non-bool value counts as false.
 */
using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// True when every bound value is true.
/// </summary>
public class AllTrueMultiConverter : IMultiValueConverter
{
    /// <summary>
    /// An empty array gives true, since All finds no failing element, while a null array gives
    /// false.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
        values != null && values.All(v => v is bool b && b);

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
