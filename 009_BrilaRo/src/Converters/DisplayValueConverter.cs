using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// Formats a DisplayValueModel: values[0] is the value, values[1] its format (e.g. "F2").
/// </summary>
public class DisplayValueConverter : IMultiValueConverter
{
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
