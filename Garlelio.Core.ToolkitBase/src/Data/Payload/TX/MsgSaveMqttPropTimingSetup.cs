/*
 * Builds the 49-byte command that saves the MQTT timing setup. After the version, device flags,
 * license reference and two single-byte flags, it writes sixteen two-byte timing values from
 * offset 14 to 45. The auth token goes in at 46 and the checksum in the last byte.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgSaveMqttPropTimingSetup
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_MqttPropSetup_Timing;
    internal const int MsgLength = 49;
    
    public static byte[] GetBytes(IMqttTimingSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
    {
        byte[] result = MsgHeader.Prepare(stats, MsgLength, MsgTypes.CmdSave_MqttPropSetup_Timing);

        result[8] = (byte)setup.SetupVers;
        result[9] = (byte)setup.DeviceFlags;

        // LicenseRef occupies bytes 10–11.
        MsgConverter.Merge(result, 10, setup.LicenseRef);

        // Both flags are stored as raw bytes, with no cast.
        result[12] = setup.Bkgnd_FlagA;
        result[13] = setup.Active_FlagA;

        // Offsets follow wire order, not name grouping: the Active values run 14–27, SetupMin sits
        // at 28, the Bkgnd values run 30–43, and SetupMax is at 44.
        MsgConverter.Merge(result, 14, setup.Active_StatusMin);
        MsgConverter.Merge(result, 16, setup.Active_StatusMax);
        MsgConverter.Merge(result, 18, setup.Active_SlowMax);
        MsgConverter.Merge(result, 20, setup.Active_SessionNom);
        MsgConverter.Merge(result, 22, setup.Active_CellNodeMin);
        MsgConverter.Merge(result, 24, setup.Active_CellNodeMax);
        MsgConverter.Merge(result, 26, setup.Active_CellNodeBypMax);
        MsgConverter.Merge(result, 28, setup.SetupMin);
        MsgConverter.Merge(result, 30, setup.Bkgnd_StatusMin);
        MsgConverter.Merge(result, 32, setup.Bkgnd_StatusMax);
        MsgConverter.Merge(result, 34, setup.Bkgnd_SlowMax);
        MsgConverter.Merge(result, 36, setup.Bkgnd_SessionNom);
        MsgConverter.Merge(result, 38, setup.Bkgnd_CellNodeMin);
        MsgConverter.Merge(result, 40, setup.Bkgnd_CellNodeMax);
        MsgConverter.Merge(result, 42, setup.Bkgnd_CellNodeBypMax);
        MsgConverter.Merge(result, 44, setup.SetupMax);

        // The token goes at 46–47, and the checksum is merged last into byte 48.
        MsgConverter.MergeAuthToken(result, 46, data);
        MsgConverter.MergeChecksum(result, 48);
        
        return result;
    }
}
