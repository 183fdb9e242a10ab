/*
 * Byte-backed shunt poller modes in start/running pairs: base modes 0–4, ShuntMon2 setup 5–7,
 * simulator 8–9, CAN bus emulator 10–11, and further modes from 12.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum ShuntPollerModes : byte
{
    [Description("Off start")]
    IdleStart = 0,
    [Description("Offline")]
    Idle = 1,
    [Description("Start sync")]
    SyncStart = 2,
    [Description("Sync running")]
    SyncRunning = 3,
    /// <summary>
    /// Normal is the only member from 0 to 11 without a Description attribute; ShuntMon2_Normal is
    /// the one that displays as Normal.
    /// </summary>
    Normal = 4,

    [Description("Start setup")]
    ShuntMon2_SetupStart = 5,
    [Description("Setup running")]
    ShuntMon2_SetupRunning = 6,
    [Description("Normal")]
    ShuntMon2_Normal = 7,

    [Description("Simulator start")]
    Simulator_Start = 8,
    [Description("Simulator")]
    Simulator_Running = 9,

    [Description("Canbus Sensor start")]
    CanbusInvertEmulator_Start = 10,
    [Description("Canbus Sensor")]
    CanbusInvertEmulator_Running = 11,
    // Modes the shunt status model (Garlelio.Data) names that have no counterpart above.
    CanMake = 12,
    CanMake_Setup = 13,
    NormalBus = 14,
    NormalBus_Setup = 15,

}
