namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
/// <summary>
/// Int-backed, not byte; Off is 0, so an unset value reads as Off.
/// </summary>
public enum ControlStatePowerStatus
{
    Charging = 1,
    Discharging = 2,
    Off = 0,
    // No status from the device (not connected or not yet received), as the app's telemetry pages show it.
    Unavailable = 3,
}
