using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A remote interval in seconds to its time text (h:mm:ss), and the text back to seconds.
/// </summary>
public class RemoteMinTimeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is IConvertible c && value is not string
            ? TimeSpan.FromSeconds(System.Convert.ToDouble(c, CultureInfo.InvariantCulture)).ToString("c", culture)
            : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
        var seconds = TimeSpan.TryParse(value?.ToString(), culture, out var t) ? t.TotalSeconds : 0;
        return System.Convert.ChangeType(seconds, type == typeof(object) ? typeof(double) : type, CultureInfo.InvariantCulture);
    }
}
