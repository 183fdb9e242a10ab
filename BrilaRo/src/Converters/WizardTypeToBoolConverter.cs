using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// True when the wizard step (value) is the one named by the parameter (a WizardStepType member or its name).
/// </summary>
public class WizardTypeToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value != null && parameter != null && value.ToString() == parameter.ToString();

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
