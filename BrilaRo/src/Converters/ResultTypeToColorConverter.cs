using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A page's StatusResult to the colour of its status line: green for success, red for an error,
/// yellow for a warning, white otherwise.
/// </summary>
public class ResultTypeToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        ConverterHelpers.ResolveColor(value switch
        {
            ResultType.Success or ResultType.Complete => "PersianGreen",
            ResultType.Error => "Red",
            ResultType.Warning => "Yellow",
            _ => "White",
        });

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
