/*
 * Three authorisation levels as byte values 0 to 2, with Default as the zero value that an unset
 * field holds.
 */
namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum SysAuthModes : byte {
    Default = 0,
    Technician = 1,
    Factory = 2
}
