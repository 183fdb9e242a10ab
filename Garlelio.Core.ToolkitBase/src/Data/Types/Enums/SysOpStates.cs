/*
 * Operating states as bytes 0 to 11, with Description text wherever the label differs from the
 * member name. Simulator holds 0, so an unset field reads as Simulator, not Idle.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum SysOpStates : byte {
    Simulator = 0,
    Idle = 1,
    Discharging = 2,
    [Description("SoC Empty")]
    Empty = 3,
    Charging = 4,
    [Description("SoC Full")]
    Full = 5,
    [Description("Cellmon Timeout")]
    Timeout = 6,
    [Description("Critical Pending")]
    CriticalPending = 7,
    [Description("Critical Offline")]
    CriticalOffline = 8,

    /// <summary>
    /// These three continue the same gapless numbering after CriticalOffline.
    /// </summary>
    [Description("Mqtt Offline")]
    MqttOffline = 9,
    [Description("In Setup Mode")]
    AuthSetup = 10,
    [Description("Shunt Timeout")]
    ShuntTimeout = 11
}
