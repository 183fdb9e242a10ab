/*
 * Int-backed transmit modes; V01 to V05 serialize as lowercase v01 to v05, and None by its name.
 */
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum ProxyTxModes
{
    None = 0,
    [XmlEnum("v01")]
    V01 = 1,
    [XmlEnum("v02")]
    V02 = 2,
    [XmlEnum("v03")]
    V03 = 3,
    [XmlEnum("v04")]
    V04 = 4,
    [XmlEnum("v05")]
    V05 = 5
}
