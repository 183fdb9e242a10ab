using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A remote setting value to its text by the localized StringFormat pattern; no value (or zero) shows
/// the localized DefaultValue pattern. The entered text goes back as the bound number type.
/// </summary>
public class TimespanToConverter : IValueConverter
{
    public string DefaultValue { get; set; }
    public string StringFormat { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null || (value is IConvertible c && value is not string && System.Convert.ToDecimal(c, CultureInfo.InvariantCulture) == 0))
        {
            var pattern = ConverterHelpers.ResolveText(DefaultValue);
            return string.IsNullOrEmpty(pattern) ? pattern : string.Format(culture, pattern, value);
        }
        var format = ConverterHelpers.ResolveText(StringFormat);
        return string.IsNullOrEmpty(format) ? value.ToString() : string.Format(culture, format, value);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
        if (!decimal.TryParse(value?.ToString(), NumberStyles.Number, culture, out var number))
            return null;
        return type == typeof(object) || type == typeof(string) ? number : System.Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
    }
}
