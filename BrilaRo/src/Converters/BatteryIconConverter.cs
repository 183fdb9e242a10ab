using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// State of charge (0-100 %) to the battery level image: the highest ic_battery_level_NN (00..90)
/// below the charge, as BatteryView stacks them; the empty battery at 0 or below.
/// The parameter ("S" small, "M" menu) only chooses where the image is shown; the images are the same.
/// </summary>
public class BatteryIconConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not IConvertible c)
            return ImageSource.FromFile("ic_battery");
        var soc = System.Convert.ToDecimal(c, CultureInfo.InvariantCulture);
        if (soc <= 0)
            return ImageSource.FromFile("ic_battery");
        var level = (int)Math.Min(90, Math.Ceiling(soc / 10m) * 10 - 10);
        return ImageSource.FromFile("ic_battery_level_" + level.ToString("D2"));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
