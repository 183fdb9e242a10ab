/*
 * Two byte-backed filter settings, one for shunt voltage and one for current, both serialized as
 * none and mode1 to mode3 for values 0–3.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum ShuntFilterVoltModes : byte
{
    [XmlEnum("none")]
    [Description("Live Reading")]
    Live = 0,
    [XmlEnum("mode1")]
    [Description("Limit Jitter")]
    JitterFree = 1,
    [XmlEnum("mode2")]
    [Description("Learn 10%")]
    Running5 = 2,
    [XmlEnum("mode3")]
    [Description("Learn 20%")]
    Running10 = 3,
}

/// <summary>
/// Nonzero values select an elapse time of 0.2 s, 1 s or 5 s, as the Description text gives.
/// </summary>
public enum ShuntFilterAmpModes : byte
{
    [XmlEnum("none")]
    [Description("Live Reading")]
    Live = 0,
    [XmlEnum("mode1")]
    [Description("Elapse 0.2s")]
    Elapse200mS = 1,
    [XmlEnum("mode2")]
    [Description("Elapse 1s")]
    Elapse1S = 2,
    [XmlEnum("mode3")]
    [Description("Elapse 5s")]
    Elapse5s = 3,
}
