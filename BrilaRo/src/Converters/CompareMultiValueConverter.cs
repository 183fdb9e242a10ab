using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// Compares values[0] with values[1] by the parameter "op|result" (op one of =, !=, &lt;, &gt;, &lt;=, &gt;=)
/// and gives the result (as the target type: colour, text) when the comparison holds, else nothing.
/// </summary>
public class CompareMultiValueConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        var parts = ConverterHelpers.Split(parameter, '|');
        if (values == null || values.Length < 2 || parts.Length < 2)
            return null;
        int cmp;
        if (values[0] is IConvertible a && values[1] is IConvertible b && IsNumber(values[0]) && IsNumber(values[1]))
            cmp = System.Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(System.Convert.ToDecimal(b, CultureInfo.InvariantCulture));
        else
            cmp = string.CompareOrdinal(values[0]?.ToString(), values[1]?.ToString());
        var holds = parts[0] switch
        {
            "=" or "==" => cmp == 0,
            "!=" => cmp != 0,
            "<" => cmp < 0,
            ">" => cmp > 0,
            "<=" => cmp <= 0,
            ">=" => cmp >= 0,
            _ => false,
        };
        return holds ? ConverterHelpers.As(parts[1], targetType) : null;
    }

    static bool IsNumber(object v) => v is byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal;

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
