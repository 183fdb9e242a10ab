using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// Formats a value for display: as a multi-binding, values[0] is the value and values[1] its format
/// (a DisplayValueModel's Value and Format); as a single binding, the format is the parameter (e.g. "F2").
/// </summary>
public class DisplayValueConverter : IMultiValueConverter, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        Convert(new[] { value, parameter }, targetType, null, culture);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values == null || values.Length == 0 || values[0] == null)
            return string.Empty;
        var format = values.Length > 1 ? values[1] as string : null;
        return values[0] is IFormattable f ? f.ToString(format, culture) : values[0].ToString();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
