using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
/// <summary>
/// QA3 is 4 with "profile4" and Dev is 3 with "profile3"; each XmlEnum name follows the numeric
/// value, not declaration order.
/// </summary>
public enum MqttProfiles : byte
{
    [XmlEnum("profile0")]
    [Description("BMI online")]
    Default = 0,
    [XmlEnum("profile1")]
    [Description("Garlelio QA1")]
    QA1 = 1,
    [XmlEnum("profile2")]
    [Description("Garlelio QA2")]
    QA2 = 2,
    [XmlEnum("profile4")]
    [Description("Garlelio QA3")]
    QA3 = 4,
    [XmlEnum("profile3")]
    [Description("Garlelio Dev")]
    Dev = 3,

    // The setup wizard's profile for the WatchMonLocalPlus model (BrilaRo), with no counterpart above.
    Local = 5,

    /// <summary>
    /// Custom is 255 and is saved as "custom".
    /// </summary>
    [XmlEnum("custom")]
    [Description("User defined")]
    Custom = 255,
}
