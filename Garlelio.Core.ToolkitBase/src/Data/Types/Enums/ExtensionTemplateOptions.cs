/*
 * Byte-backed hardware template choices, declared by model rather than by value: 1–16 are the
 * named models, 17–37 further templates, and 255 Custom.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum ExtensionTemplateOptions : byte
{
    None = 0,
    [Description("WatchmonCORE")]
    [XmlEnum("opt11")]
    WatchmonCore = 11,
    [Description("WatchmonCORE + Expansion1-2")]
    [XmlEnum("opt12")]
    WatchmonCoreExp = 12,
    [Description("WatchmonCORE + Expansion3")]
    [XmlEnum("opt13")]
    WatchmonCoreExp3 = 13,
    /// <summary>
    /// Values 1–8 are declared after 11–13, so Enum.GetValues, which sorts by value, returns an
    /// order that differs from the one written here.
    /// </summary>
    [Description("Watchmon1 + 12v ExpansionBoard")]
    ExpansionBoard12R1 = 1,
    [Description("Watchmon1 + 48v ExpansionBoard")]
    ExpansionBoard48R1 = 2,
    [Description("Watchmon CMC2")]
    WatchMonCmC20 = 3,
    [Description("Watchmon CMC3")]
    WatchMonCmC30 = 4,
    [Description("Watchmon4")]
    WatchMon4 = 5,
    [Description("Watchmon4 + Expansion")]
    WatchMon4expR1 = 6,
    [Description("Watchmon4 + Expansion3")]
    [XmlEnum("opt14")]
    WatchMon4Exp3 = 14,
    [Description("Watchmon5")]
    WatchMon5 = 7,
    [Description("Watchmon5 + Expansion")]
    WatchMon5expR1 = 8,
    [Description("Watchmon5 + Expansion3")]
    [XmlEnum("opt15")]
    WatchMon5Exp3 = 15,
    [Description("Watchmon7")]
    [XmlEnum("opt9")]
    WatchMon7 = 9,
    [Description("Watchmon7 + Expansion")]
    [XmlEnum("opt10")]
    WatchMon7exp = 10,
    [Description("Watchmon7 + Expansion3")]
    [XmlEnum("opt16")]
    WatchMon7Exp3 = 16,
    /// <summary>
    /// Custom is 255, outside the numbered template range.
    /// </summary>
    // Templates the expansion model (Garlelio.Data) names that have no counterpart above.
    Invalid = 17,
    Discharger = 18,
    DishargerRealy = 19,
    RelaysWith4RelaysA6RelayB = 20,
    Relays4xInpOut = 21,
    RelaysWith2RelaysA4RelayB = 22,
    TemperatureSensors = 23,
    TempGenset = 24,
    Expansion = 25,
    ExpansionNeoPixel = 26,
    GenericRelayOutputs = 27,
    NeoPixelDevice = 28,
    DccFet4 = 29,
    DccFet3 = 30,
    Expansion2 = 31,
    TwinExpansion = 32,
    RelayExpansion = 33,
    // Names the app's setup pages (BrilaRo view models) use that have no counterpart above.
    Universal = 34,
    VariableLoadDiversion = 35,
    HabShunt = 36,
    Habshunt30 = 37,
    Custom = 255
}
