/*
 * Builds the 99-byte command that saves the time sync setup. Four option flags are packed into
 * byte 9, followed by a zero-filled field, area and location IDs, the time zone rule and server
 * strings, the auth token at 96 and the checksum at 98.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgSaveTimeSyncSetup
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_TimeSyncSetup;
    internal const int MsgLength = 99;
    
    public static byte[] GetBytes(ITimeSyncSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
    {
        byte[] result = MsgHeader.Prepare(stats, MsgLength, MsgTypes.CmdSave_TimeSyncSetup);
        
        result[8] = (byte)setup.SetupVers;

        // Bits 0–3 of byte 9 hold the four flags.
        MsgConverter.Merge(result, 9, BitPosition.Zero, setup.HasWebSync);
        MsgConverter.Merge(result, 9, BitPosition.One, setup.HasDST);
        MsgConverter.Merge(result, 9, BitPosition.Two, setup.DisableSyncExtRtc);
        MsgConverter.Merge(result, 9, BitPosition.Three, setup.DisableSyncToolkit);
        // A literal zero fills the field at 10–11, ahead of AreaID at 12.
        MsgConverter.Merge(result, 10, 0);
        MsgConverter.Merge(result, 12, setup.AreaID);
        MsgConverter.Merge(result, 14, setup.LocationID);
        // TzRule spans 16–65 and Server spans 66–95.
        MsgConverter.Merge(result, setup.TzRule, 16);
        MsgConverter.Merge(result, setup.Server, 66);

        MsgConverter.MergeAuthToken(result, 96, data);
        MsgConverter.MergeChecksum(result, 98);
        
        return result;
    }
}
