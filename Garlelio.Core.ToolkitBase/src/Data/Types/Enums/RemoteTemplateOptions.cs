/*
 * Byte-backed remote control templates; 0–4 carry Description text and XML names opt1 to opt5, one
 * above their values, while 5–11 serialize under their member names.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum RemoteTemplateOptions : byte
{
    /// <summary>
    /// Here opt1 stands for 0, unlike ExtensionTemplateOptions, where the opt number equals the
    /// value.
    /// </summary>
    [Description("High / Limited (Original)")]
    [XmlEnum("opt1")]
    HighLimpPower = 0,
    [Description("High / Limited (Advanced)")]
    [XmlEnum("opt2")]
    HighLimpScale = 1,
    [Description("Ramped Targets")]
    [XmlEnum("opt3")]
    RampedPower = 2,
    [Description("Dynamic Volt Ramped")]
    [XmlEnum("opt4")]
    DynamicRamped = 3,
    [Description("Dynamic Volt Targets")]
    [XmlEnum("opt5")]
    DynamicVolt = 4,
    // Names the app's setup pages (BrilaRo view models) use that have no counterpart above.
    RamAmmeter = 5,
    GoodAmpDsgController = 6,
    BadAmpDsgController = 7,
    MaxCurrentOffload = 8,
    ShuntIVT500A = 9,
    ShuntIVT1100A = 10,
    ZubaxTarget = 11
}
