/*
 * Tells whether a whole number is one of those listed in the parameter.
 */
using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// True when the whole-number value is one of the parameter's comma-separated numbers ("1,2,5").
/// </summary>
public class IsIntValueInsideConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null gives false.
        if (value is not IConvertible c)
            return false;
        var number = System.Convert.ToInt64(c, CultureInfo.InvariantCulture);
        // Entries are trimmed and unparsable ones are skipped: value 5 with "1, x,5" tests 1 and 5
        // and gives true.
        return ConverterHelpers.Split(parameter, ',')
            .Any(p => long.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) && n == number);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
