/*
 * Byte-backed MQTT ping intervals: each minN value equals its minute count and serializes as
 * modeN, with 0 meaning disabled.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum MqttClientPingModes : byte
{
    [XmlEnum("mode0")]
    Disabled = 0,
    [XmlEnum("mode1")]
    [Description("1 min")]
    min1 = 1,
    [XmlEnum("mode2")]
    [Description("2 mins")]
    min2 = 2,
    [XmlEnum("mode3")]
    [Description("3 mins")]
    min3 = 3,
    [XmlEnum("mode4")]
    [Description("4 mins")]
    min4 = 4,
    [XmlEnum("mode5")]
    [Description("5 mins")]
    min5 = 5,
}
