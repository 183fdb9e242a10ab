/*
 * Byte-backed MQTT broadcast modes whose XML text is mode0 to mode3, except Limited, written as
 * m4Limit.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum MqttBroadcastModes : byte
{
    [XmlEnum("mode0")]
    Disabled = 0,
    [XmlEnum("mode1")]
    Normal = 1,
    [XmlEnum("mode2")]
    Verbose = 2,
    [XmlEnum("mode3")]
    [Description("ReadOnly")]
    NormalRO = 3,
    [XmlEnum("m4Limit")]
    [Description("Limited")]
    Limited = 4,
}
