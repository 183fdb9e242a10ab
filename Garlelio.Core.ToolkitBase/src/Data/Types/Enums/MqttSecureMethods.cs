/*
 * Byte-backed MQTT connection security: mode0 not secure, mode1 TLS, as written to XML.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum MqttSecureMethods : byte
{
    [XmlEnum("mode0")]
    [Description("Not Secure")]
    Default = 0,
    [XmlEnum("mode1")]
    [Description("Secure TLS")]
    Secure = 1,
}
