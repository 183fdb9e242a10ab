/*
 * Builds the 75-byte command that saves the MQTT property identity. Client ID and user name fill
 * two string slots, followed by the auth token at 72 and the checksum at 74.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgSaveMqttPropID
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_MqttPropSetup_Identity;
    internal const int MsgLength = 75;
    
    public static byte[] GetBytes(IMqttPropSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
    {
        byte[] result = MsgHeader.Prepare(stats, MsgLength, MsgTypes.CmdSave_MqttPropSetup_Identity);

        MsgConverter.Merge(result, setup.ClientID, 8);
        // ClientID uses bytes 8–39 and User uses 40–71, so each slot is 32 bytes.
        MsgConverter.Merge(result, setup.User, 40);

        MsgConverter.MergeAuthToken(result, 72, data);
        MsgConverter.MergeChecksum(result, 74);
        
        return result;
    }
}
