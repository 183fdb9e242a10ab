using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A flag to one of two localized texts, named by resource (TrueValueResource / FalseValueResource).
/// </summary>
public class BoolToStringConverter : IValueConverter
{
    public string TrueValueResource { get; set; }
    public string FalseValueResource { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        ConverterHelpers.ResolveText(ConverterHelpers.IsTrue(value) ? TrueValueResource : FalseValueResource);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
