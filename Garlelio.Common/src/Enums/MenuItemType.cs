using System.ComponentModel;

namespace Garlelio.Common.Enums;

/// <summary>
/// Menu groups; the description is the group title.
/// </summary>
public enum MenuItemType
{
    [Description("Telemetry")] Telemetry,
    [Description("Hardware")] Hardware,
    [Description("Control Logic")] ControlLogic,
    [Description("Tools")] Tools,
    [Description("Connection")] Connection,
}
