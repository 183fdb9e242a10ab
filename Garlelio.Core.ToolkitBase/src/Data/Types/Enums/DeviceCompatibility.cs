/*
 * Byte-backed compatibility states 0–3; Correct has no Description attribute, the others do.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum DeviceCompatibility : byte
{
    [Description("Unknown")]
    Unknown = 0,
    Correct = 1,
    [Description("Update Available")]
    UpdateAvailable = 2,
    [Description("Beyond this software")]
    BeyondSW = 3
}
