/*
 * Byte-backed operating modes, mostly paired as a Start step and then a Running step, with display
 * text in Description attributes.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum CmuPollerModes : byte
{
    Idle = 0,
    Normal = 1,
    [Description("Start collection")]
    CollectStart = 2,
    [Description("Collection running")]
    CollectRunning = 3,
    [Description("Start syncronisation")]
    SyncStart = 4,
    [Description("Sync Running")]
    SyncRunning = 5,
    [Description("Start NetworkTest")]
    NetworkTestStart = 6,
    /// <summary>
    /// NetworkTestRunning, 9, is declared before 7 and 8, so Enum.GetValues, which sorts by value,
    /// lists it after BypassTestRunning.
    /// </summary>
    [Description("NetworkTest running")]
    NetworkTestRunning = 9,
    [Description("Start BypassTest")]
    BypassTestStart = 7,
    [Description("BypassTest running")]
    BypassTestRunning = 8,
    [Description("Start Reboot All")]
    RebootAllStart = 10,
    [Description("Reboot All devices")]
    RebootingAllDevices = 11,
    [Description("Start Simulator")]
    SimulatorStart = 12,
    [Description("Simulator running")]
    SimulatorRunning = 13,
    [Description("Prepare VoltCal")]
    VoltCalPrep = 14,
    [Description("VoltCal running")]
    VoltCalRunning = 15,

    [Description("Disabled")]
    Disabled = 249,
    Undefined = 255
}
