/*
 * Byte-backed device availability: 0 not available, 1 available, 2 identity mismatch.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum DeviceStatus : byte
{
    [Description("Not Available")]
    NotAvailable = 0,
    Available = 1,
    [Description("Identity Mismatch")]
    IdentityMismatch = 2
}
