using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// True when the enum value is the member named by the parameter.
/// </summary>
public class IsEnumEqualConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value != null && parameter != null && string.Equals(value.ToString(), parameter.ToString(), StringComparison.OrdinalIgnoreCase);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
        return value is bool b && b && type.IsEnum && parameter != null ? Enum.Parse(type, parameter.ToString(), true) : null;
    }
}
