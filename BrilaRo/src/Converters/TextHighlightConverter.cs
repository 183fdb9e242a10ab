using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A highlight flag to a colour; the parameter is "normalColour,highlightColour" (e.g. "#006178,#00AEEF").
/// </summary>
public class TextHighlightConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var colors = ConverterHelpers.Split(parameter, ',');
        if (colors.Length < 2)
            return null;
        return ConverterHelpers.As(ConverterHelpers.IsTrue(value) ? colors[1] : colors[0], targetType);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
