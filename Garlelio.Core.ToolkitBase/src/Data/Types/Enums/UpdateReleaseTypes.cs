/*
 * Release channels whose XML names differ from their members: Preview is stored as alpha, Latest
 * as beta and Stable as live. Stored files hold those strings.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum UpdateReleaseTypes {
    [Description("Preview")]
    [XmlEnum("alpha")]
    Preview = 0,
    [Description("Latest")]
    [XmlEnum("beta")]
    Latest = 1,
    [Description("Stable")]
    [XmlEnum("live")]
    Stable = 2
}
