using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// values[0] is whether the bypass is active, values[1] its formatted active duration: the duration
/// shows only while active.
/// </summary>
public class ActiveDurationConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values == null || values.Length < 2)
            return string.Empty;
        return values[0] is bool active && active ? values[1]?.ToString() ?? string.Empty : string.Empty;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
