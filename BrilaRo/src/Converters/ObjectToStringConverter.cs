using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A flag to the localized TrueValueResource/FalseValueResource text; any other value is put into the
/// localized StringFormat pattern (no value gives the FalseValueResource text).
/// </summary>
public class ObjectToStringConverter : IValueConverter
{
    public string TrueValueResource { get; set; }
    public string FalseValueResource { get; set; }
    public string StringFormat { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
            return ConverterHelpers.ResolveText(FalseValueResource);
        if (value is bool b)
            return ConverterHelpers.ResolveText(b ? TrueValueResource : FalseValueResource);
        var format = ConverterHelpers.ResolveText(StringFormat);
        return string.IsNullOrEmpty(format) ? value.ToString() : string.Format(culture, format, value);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
