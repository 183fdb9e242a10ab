using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A status value to its icon, by a parameter list "Value|icon,Value|icon" (e.g.
/// "LimPower|ic_status_discharge_limp,Normal|ic_status_discharge_on,Off|ic_status_discharge_off").
/// No match gives no image.
/// </summary>
public class StatusIconConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var key = value?.ToString();
        foreach (var pair in ConverterHelpers.Split(parameter, ','))
        {
            var parts = pair.Split('|', StringSplitOptions.TrimEntries);
            if (parts.Length == 2 && string.Equals(parts[0], key, StringComparison.OrdinalIgnoreCase))
                return ImageSource.FromFile(parts[1]);
        }
        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
