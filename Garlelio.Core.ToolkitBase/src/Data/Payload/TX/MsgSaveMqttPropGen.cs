/*
 * Builds the 49-byte command that saves the general MQTT property setup. It writes setup version,
 * profile and security method as single bytes, then the port, the server string, the auth token
 * and the final checksum.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgSaveMqttPropGen
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_MqttPropSetup_General;
    internal const int MsgLength = 49;
    
    public static byte[] GetBytes(IMqttPropSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
    {
        byte[] result = MsgHeader.Prepare(stats, MsgLength, MsgTypes.CmdSave_MqttPropSetup_General);

        result[8] = (byte)setup.SetupVers;
        result[9] = (byte)setup.MqttProfile;
        result[10] = (byte)setup.SecureMethod;
        // Byte 11 is set to zero explicitly.
        result[11] = 0;

        MsgConverter.Merge(result, 12, setup.Port);
        // The server string spans 14–45 and stops where the token at 46 starts.
        MsgConverter.Merge(result, setup.Server, 14);

        MsgConverter.MergeAuthToken(result, 46, data);
        MsgConverter.MergeChecksum(result, 48);
        
        return result;
    }
}
