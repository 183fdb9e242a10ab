/*
 * Builds the 45-byte command that saves the MQTT telemetry password. After the buffer is obtained
 * from MsgHeader.Prepare, the password goes in from offset 8 and its CRC16 at 40, followed by the
 * auth token at 42 and the checksum in the last byte.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgSaveMqTelemPwd
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_MqTelemSetup_Password;
    internal const int MsgLength = 45;
    
    public static byte[] GetBytes(IMqttTelemetrySetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
    {
        byte[] result = MsgHeader.Prepare(stats, MsgLength, MsgTypes.CmdSave_MqTelemSetup_Password);

        // The string overload takes the offset last, while the numeric overload takes it second.
        // The password slot ends at 39, where the CRC begins.
        MsgConverter.Merge(result, setup.Password, 8);
        MsgConverter.Merge(result, 40, setup.PwdCrc16);

        MsgConverter.MergeAuthToken(result, 42, data);
        MsgConverter.MergeChecksum(result, 44);

        return result;
    }
}
