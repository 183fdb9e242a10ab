/*
 * Decodes the 12-byte MQTT telemetry password message, which carries two 16-bit CRCs rather than
 * the secrets themselves, into MqttTelemetrySetupSchema under its lock.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
#pragma warning disable IDE1006 // Naming Styles

    public class MsgMqTelemPwd
    {
        internal const MsgTypes MsgType = MsgTypes.MqTelemSetupInfo_Password;
        internal const int MsgLength = 12;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            MqttTelemetrySetupSchema schema = data.MqttTelemetrySetup;

            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // Bytes 8–9 and 10–11 are read as UInt16 in host byte order. PasswordRxTime
                // records this message's arrival separately from the general and identity receive
                // times.
                schema.PwdCrc16 = BitConverter.ToUInt16(buffer, 8);
                schema.FingerprintCrc16 = BitConverter.ToUInt16(buffer, 10);
                schema.PasswordRxTime = DateTime.Now;
            }
        }
    }
}
