/*
 * Identifies supervisor models as a byte-backed enum. XmlEnum names such as WM1 or MM8 are what
 * XmlSerializer writes, and Description gives display text. Every member declared after Multimon8
 * carries neither attribute and is serialized under its own name.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

/// <summary>
/// Declaration order is not numeric order. WatchmonCore is declared second but holds 14, between
/// BMS at 13 and Prime at 15, so Enum.GetValues returns it in value order, not in this order.
/// </summary>
public enum SupervisorModels : byte {
    [XmlEnum("None")]
    [Description("Nil")]
    None = 0,
    [XmlEnum("WMC")]
    [Description("Watchmon CORE")]
    WatchmonCore = 14,
    [XmlEnum("WM1")]
    [Description("Watchmon 1")]
    Watchmon1 = 1,
    [XmlEnum("WM2")]
    [Description("Watchmon CMC2")]
    Watchmon2 = 2,
    [XmlEnum("WM3")]
    [Description("Watchmon CMC3")]
    Watchmon3 = 3,
    [XmlEnum("WM4")]
    [Description("Watchmon 4")]
    Watchmon4 = 4,
    [XmlEnum("WM5")]
    [Description("Watchmon Plus 15S")]
    Watchmon5 = 5,
    [XmlEnum("WM6")]
    [Description("Watchmon Elite 14S")]
    Watchmon6 = 6,
    [XmlEnum("WM7")]
    [Description("Watchmon Plus 10S")]
    Watchmon7 = 7,
    [XmlEnum("MM8")]
    [Description("Multimon 15S")]
    Multimon8 = 8,
    /// <summary>
    /// From here, values 9 to 32 run without gaps, because 14 is already held by WatchmonCore. Each
    /// number must stay unique, or two names would map to one stored byte.
    /// </summary>
    Watchmon4A = 9,
    Watchmon5Lite = 10,
    Watchmon3A = 11,
    Watchmon3R = 12,
    // Models the expansion model (Garlelio.Data) names; 14 is WatchmonCore.
    BMS = 13,
    Prime = 15,
    NexusKit = 16,
    SuperTouch = 17,
    FMS = 18,
    SCC = 19,
    EMS4D = 20,
    TwinNexusKit = 21,
    EPSM2 = 22,
    OPSM = 23,
    // Names the app's setup pages (BrilaRo view models) use that have no counterpart above.
    Model33V4s = 24,
    Model4S = 25,
    Model4SeriesPlus = 26,
    Model8Series = 27,
    Model7V3s = 28,
    BatSat = 29,
    WatchMonLocalPlus = 30,
    Supervisor4MkII = 31,
    Supervisor6MkII = 32
}
