/*
 * Connection transports, with XmlEnum names for XML and Description display text that often
 * disagree. Serial displays as USB, while UsbLegacy is written to XML as USB and displays as
 * Legacy USB. MQTT displays as Legacy Web, and Wifi has neither attribute.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum TransportModes {
    None = 0,
    [XmlEnum("Serial")]
    [Description("USB")]
    Serial = 1,
    Wifi = 2,
    [XmlEnum("Web")]
    [Description("Web Access")]
    WebAccess = 3,
    [XmlEnum("MQTT")]
    [Description("Legacy Web")]
    MQTT = 4,
    [XmlEnum("USB")]
    [Description("Legacy USB")]
    UsbLegacy = 5
}
