/*
 * Byte-backed MQTT poll modes, serialized as mode0 to mode4: Disabled, then active and background
 * variants in free and premium tiers.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum MqttClientPollModes : byte
{
    [XmlEnum("mode0")]
    Disabled = 0,
    [XmlEnum("mode1")]
    [Description("Active Free")]
    ActiveFree = 1,
    [XmlEnum("mode2")]
    [Description("Background Free")]
    BackgndFree = 2,
    [XmlEnum("mode3")]
    [Description("Active Premium")]
    ActivePremium = 3,
    [XmlEnum("mode4")]
    [Description("Background Premium")]
    BackgndPremium = 4,

}
