/*
 * Wifi broadcast modes as bytes, declared out of numeric order: VerboseRO, at 4, sits between
 * Verbose at 1 and Limited at 2. Only NoUDP has an XmlEnum name, None.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum WifiBroadcastModes : byte {
    [XmlEnum("None")]
    [Description("Idle - Web Only")]
    NoUDP = 0,
    Verbose = 1,
    [Description("ReadOnly Verbose")]
    VerboseRO = 4,
    Limited = 2,
    Disabled = 3,
    [Description("SoftAP Only")]
    SoftApOnly = 5
}
