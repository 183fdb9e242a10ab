/*
 * Builds the 31-byte command that saves the MQTT property cloud key. The key is placed from offset
 * 8, then the auth token at 28, and the checksum at 30 is merged last.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgSaveMqttPropCloudKey
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_MqttPropSetup_CloudKey;
    internal const int MsgLength = 31;
    
    public static byte[] GetBytes(IMqttPropSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
    {
        byte[] result = MsgHeader.Prepare(stats, MsgLength, MsgTypes.CmdSave_MqttPropSetup_CloudKey);

        // The key has bytes 8–27, up to the auth token.
        MsgConverter.Merge(result, setup.CloudKey, 8);

        MsgConverter.MergeAuthToken(result, 28, data);
        MsgConverter.MergeChecksum(result, 30);
        
        return result;
    }
}
