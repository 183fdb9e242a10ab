/*
 * Four USB protocol modes as bytes 0 to 3, with Command as the zero default.
 */
namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum UsbProtocolModes : byte {
    Command = 0,
    WifiDirect = 1,
    CmuDirect = 2,
    ShuntDirect = 3
}
