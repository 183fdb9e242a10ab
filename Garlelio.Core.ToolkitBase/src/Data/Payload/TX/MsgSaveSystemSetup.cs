/*
 * Builds the 73-byte command that saves the system setup. It writes the version byte, the system
 * and hub IDs, three fixed-width strings, permission and display flags packed as bits, and a
 * four-byte quick-session interval. The auth token goes at 70 and the checksum at 72.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgSaveSystemSetup
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_SystemSetup;
    internal const int MsgLength = 73;
    
    public static byte[] GetBytes(ISystemSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
    {
        byte[] result = MsgHeader.Prepare(stats, MsgLength, MsgTypes.CmdSave_SystemSetup);
        
        // Byte 9 is not written here and keeps whatever Prepare left in it.
        result[8] = (byte)setup.SetupVers;

        MsgConverter.Merge(result, 10, setup.SystemID);
        MsgConverter.Merge(result, 12, setup.HubID);
        // The string slots are SysCode at 14–21, SysName at 22–41 and AssetCode at 42–61.
        MsgConverter.Merge(result, setup.SysCode, 14);
        MsgConverter.Merge(result, setup.SysName, 22);
        MsgConverter.Merge(result, setup.AssetCode, 42);
        // Bits 0–2 of byte 62 hold the USB, Wi-Fi and MQTT technician-auth flags.
        MsgConverter.Merge(result, 62, BitPosition.Zero, setup.AllowTechAuthUsb);
        MsgConverter.Merge(result, 62, BitPosition.One, setup.AllowTechAuthWifi);
        MsgConverter.Merge(result, 62, BitPosition.Two, setup.AllowTechAuthMqtt);
        MsgConverter.Merge(result, 63, BitPosition.Zero, setup.AllowQuickSession);
        // The interval spans bytes 64–67.
        MsgConverter.Merge(result, 64, setup.QuickSessionInterval);
        // Byte 68 uses bits 0–2, and byte 69 uses only bits 1 and 2.
        MsgConverter.Merge(result, 68, BitPosition.Zero, setup.ShowScheduler);
        MsgConverter.Merge(result, 68, BitPosition.One, setup.ShowStripCycle);
        MsgConverter.Merge(result, 68, BitPosition.Two, setup.ShowMqtt);
        MsgConverter.Merge(result, 69, BitPosition.One, setup.AllowProgUpdateWifi);
        MsgConverter.Merge(result, 69, BitPosition.Two, setup.AllowProgUpdateMqtt);
        MsgConverter.MergeAuthToken(result, 70, data);
        MsgConverter.MergeChecksum(result, 72);
        
        return result;
    }
}
