using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A signed byte (e.g. a temperature setting) to its text, and the text back.
/// </summary>
public class Sbyte2StrConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is sbyte s ? s.ToString(culture) : value?.ToString() ?? string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        sbyte.TryParse(value?.ToString(), NumberStyles.Integer, culture, out var s) ? s : (sbyte)0;
}
