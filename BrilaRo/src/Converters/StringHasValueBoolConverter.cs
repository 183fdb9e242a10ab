using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// True when the text is not null, empty or white space.
/// </summary>
public class StringHasValueBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        !string.IsNullOrWhiteSpace(value?.ToString());

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
