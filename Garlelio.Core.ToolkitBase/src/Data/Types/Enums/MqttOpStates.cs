/*
 * Byte-backed MQTT operating states numbered 0–21 with no gaps; no member has XmlEnum, so XML uses
 * member names, while UI text comes from each Description.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum MqttOpStates : byte
{
    /// <summary>
    /// Shown text can differ from the name: Start displays Unknown and Connecting displays Timeout.
    /// </summary>
    [Description("Unknown")]
    Start = 0,
    [Description("Disabled")]
    Disabled = 1,
    [Description("Timeout")]
    Connecting = 2,
    [Description("Normal")]
    NormalRunning = 3,
    [Description("Verbose")]
    VerboseRunning = 4,
    [Description("Fetch bundle")]
    PollMultiBundle = 5,
    [Description("Full cache")]
    Poll_FullCache = 6,
    [Description("Setup All")]
    Poll_SetupAll = 7,
    [Description("Status All")]
    Poll_StatusAll = 8,
    [Description("Cell Status")]
    Poll_CellStatus = 9,
    /// <summary>
    /// Poll_CellBypass is 10 and Poll_CellFull is 11, the reverse of Poller_CellFull 79 and
    /// Poller_CellBypass 80 in CmdRequestTypes, so no fixed offset maps values from one enum to the
    /// other.
    /// </summary>
    [Description("Cell Bypass")]
    Poll_CellBypass = 10,
    [Description("Cell Full")]
    Poll_CellFull = 11,
    [Description("Poll Stats")]
    Poll_Stats = 12,
    [Description("Poll Late")]
    Poll_Late = 13,
    [Description("Poll MqttProp")]
    Poll_MqttProp = 14,
    [Description("Metrics")]
    Poll_Metrics = 15,
    [Description("Stats N Cell")]
    Poll_StatsAndCell = 16,
    [Description("Limited PushStats")]
    LimitedPushStats = 17,
    [Description("Limited")]
    LimitedRunning = 18,
    [Description("Normal ChkStats")]
    NormalCheckStats = 19,
    [Description("Normal ChkSetup")]
    NormalCheckSetup = 20,
    [Description("Normal ChkDiff")]
    NormalCheckDiff = 21,

}
