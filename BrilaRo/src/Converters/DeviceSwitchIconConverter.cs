using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A device switch state (on/off) to its icon; the parameter names the two icons "onIcon,offIcon".
/// </summary>
public class DeviceSwitchIconConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var icons = ConverterHelpers.Split(parameter, ',');
        if (icons.Length < 2)
            return null;
        return ImageSource.FromFile(ConverterHelpers.IsTrue(value) ? icons[0] : icons[1]);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
