using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A whole number to a colour: above zero PositiveValueResource, zero ZeroValueResource, below zero
/// DisabledValueResource, no number DefaultValueResource (app colour resource keys or colour names).
/// </summary>
public class IntegerToColorConverter : IValueConverter
{
    public string DefaultValueResource { get; set; }
    public string DisabledValueResource { get; set; }
    public string PositiveValueResource { get; set; }
    public string ZeroValueResource { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not IConvertible c || value is string)
            return ConverterHelpers.ResolveColor(DefaultValueResource);
        var number = System.Convert.ToInt64(c, CultureInfo.InvariantCulture);
        return ConverterHelpers.ResolveColor(number > 0 ? PositiveValueResource : number == 0 ? ZeroValueResource : DisabledValueResource);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
