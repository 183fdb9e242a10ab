using System.Globalization;
using Garlelio.Core.ToolkitBase.Extensions;

namespace BrilaRo.Converters;

/// <summary>
/// An enum member to its [Description] text (its name without one), and the text back to the member.
/// </summary>
public class EnumValueConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is Enum e ? e.GetDescription() : value?.ToString();

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
        if (value == null || !type.IsEnum)
            return null;
        var text = value.ToString();
        foreach (Enum member in Enum.GetValues(type))
        {
            if (member.GetDescription() == text || member.ToString() == text)
                return member;
        }
        return null;
    }
}
