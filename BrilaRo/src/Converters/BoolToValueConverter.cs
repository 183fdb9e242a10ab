using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A flag to one of two values given as "trueValue,falseValue" (text, colour or image, by the target).
/// </summary>
public class BoolToValueConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var values = ConverterHelpers.Split(parameter, ',');
        if (values.Length < 2)
            return null;
        return ConverterHelpers.As(ConverterHelpers.IsTrue(value) ? values[0] : values[1], targetType);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
