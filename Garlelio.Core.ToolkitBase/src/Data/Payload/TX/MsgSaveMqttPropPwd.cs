/*
 * Builds the 45-byte command that saves the MQTT property password. The layout matches the
 * telemetry password command: the password from 8, the CRC16 at 40, the auth token at 42 and the
 * checksum at 44.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgSaveMqttPropPwd
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_MqttPropSetup_Password;
    internal const int MsgLength = 45;
    
    public static byte[] GetBytes(IMqttPropSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
    {
        byte[] result = MsgHeader.Prepare(stats, MsgLength, MsgTypes.CmdSave_MqttPropSetup_Password);

        // The password slot is 8–39, and the CRC follows at 40–41.
        MsgConverter.Merge(result, setup.Password, 8);
        MsgConverter.Merge(result, 40, setup.PwdCrc16);

        MsgConverter.MergeAuthToken(result, 42, data);
        MsgConverter.MergeChecksum(result, 44);
        
        return result;
    }
}
