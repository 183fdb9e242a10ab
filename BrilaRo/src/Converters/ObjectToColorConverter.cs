using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A flag (true, non-zero, non-empty) to the TrueValueResource colour, else the FalseValueResource colour;
/// each is an app colour resource key or a colour name.
/// </summary>
public class ObjectToColorConverter : IValueConverter
{
    public string TrueValueResource { get; set; }
    public string FalseValueResource { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        ConverterHelpers.ResolveColor(ConverterHelpers.IsTrue(value) ? TrueValueResource : FalseValueResource);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
