/*
 * Decodes the 72-byte MQTT telemetry identity message into MqttTelemetrySetupSchema. It fills only
 * the client ID and user name and stamps IdentityRxTime, leaving the fields set by the general and
 * password messages untouched.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
#pragma warning disable IDE1006 // Naming Styles

    public class MsgMqTelemID
    {
        internal const MsgTypes MsgType = MsgTypes.MqTelemSetupInfo_Identity;
        internal const int MsgLength = 72;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            MqttTelemetrySetupSchema schema = data.MqttTelemetrySetup;

            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // Two 32-byte text fields, bytes 8–39 and 40–71, fill the buffer to its end.
                schema.ClientID = MsgConverter.ToCleanString(buffer, 8, 32);
                schema.User = MsgConverter.ToCleanString(buffer, 40, 32);
                schema.IdentityRxTime = DateTime.Now;
            }
        }
    }
}
