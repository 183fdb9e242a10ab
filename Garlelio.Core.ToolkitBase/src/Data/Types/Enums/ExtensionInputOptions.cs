/*
 * Byte-backed input functions for an extension, with display text in Description attributes and,
 * for some members, a fixed XML name.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum ExtensionInputOptions : byte
{
    None = 0,
    [Description("Run / Idle mode")]
    RunIdleMode = 1,
    [Description("Charge / Normal mode")]
    ChargeNormalMode = 2,
    /// <summary>
    /// XmlEnum fixes the XML text here and for ControlChgDischgFault and Undefined, so renaming
    /// those keeps stored XML readable; other members serialize under their own names.
    /// </summary>
    [XmlEnum("BattContactor")]
    [Description("Critical contact sensor - On")]
    BattContactorOk = 3,
    [Description("Critical contact sensor - Fault")]
    BattContactorFault = 4,
    [XmlEnum("ControlFault")]
    [Description("Remote Fault")]
    ControlChgDischgFault = 5,
    // Inputs the expansion page (BrilaRo) names that have no counterpart above.
    Sense20A = 6,
    Sense75A = 7,
    [XmlEnum("Undefined")]
    [Description("Reserved")]
    Undefined = 255,
}
