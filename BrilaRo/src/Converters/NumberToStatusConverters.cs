using System.Globalization;

namespace BrilaRo.Converters;

/// <summary>
/// A remote comms channel's status number to the colour of one of its links: the link is up when its
/// bit is set. The parameter names the "up" colour resource (e.g. "OnColor"); Green when there is none.
/// Down shows Gray.
/// </summary>
public abstract class NumberToStatusConverterBase : IValueConverter
{
    protected abstract int Bit { get; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var status = value is IConvertible c ? System.Convert.ToInt64(c, CultureInfo.InvariantCulture) : 0;
        if ((status & (1L << Bit)) == 0)
            return Colors.Gray;
        return (parameter is string key && Application.Current != null && Application.Current.Resources.TryGetValue(key, out var res) && res is Color color)
            ? color
            : Colors.Green;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

/// <summary>Link to the remote unit (RF) on bit 0.</summary>
public class NumberToCommStatusConverter : NumberToStatusConverterBase { protected override int Bit => 0; }

/// <summary>Ethernet/IP link on bit 1.</summary>
public class NumberToIPStatusConverter : NumberToStatusConverterBase { protected override int Bit => 1; }

/// <summary>JBus link on bit 2.</summary>
public class NumberToJBusStatusConverter : NumberToStatusConverterBase { protected override int Bit => 2; }

/// <summary>Sniffer on bit 3.</summary>
public class NumberToSniffStatusConverter : NumberToStatusConverterBase { protected override int Bit => 3; }
