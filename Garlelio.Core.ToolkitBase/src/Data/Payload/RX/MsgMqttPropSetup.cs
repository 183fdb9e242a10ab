/*
 * Four parsers share MqttPropSetupSchema, each owning a distinct slice of it: cloud key, general
 * connection settings, identity, and password checksum. All follow the same steps: an exact-length
 * check, an early return when DisableRefresh is set, then writes under the schema lock. Each
 * stamps its own receive-time field, so a consumer can tell which parts have arrived; only the
 * general message updates SetupVers. Bytes 0–7 are not read by these parsers.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgMqttPropCloudKey
    {
        internal const MsgTypes MsgType = MsgTypes.MqttPropSetupInfo_CloudKey;
        internal const int MsgLength = 28;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            MqttPropSetupSchema schema = data.MqttPropSetup;

            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // Twenty bytes from offset 8 fill the 28-byte message exactly.
                schema.CloudKey = MsgConverter.ToCleanString(buffer, 8, 20);
                schema.CloudKeyRxTime = DateTime.Now;
            }
        }
    }

    public class MsgMqttPropGen
    {
        internal const MsgTypes MsgType = MsgTypes.MqttPropSetupInfo_General;
        internal const int MsgLength = 46;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            MqttPropSetupSchema schema = data.MqttPropSetup;

            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // Byte 8 is the setup version, 9 the profile and 10 the secure method; both enum
                // casts keep undefined values. Port then sits at 12–13 and the 32-byte server name
                // at 14–45.
                schema.MqttProfile = (MqttProfiles)buffer[9];
                schema.SecureMethod = (MqttSecureMethods)buffer[10];
                schema.Port = BitConverter.ToUInt16(buffer, 12);
                schema.Server = MsgConverter.ToCleanString(buffer, 14, 32);
                schema.GeneralRxTime = DateTime.Now;
                schema.SetupVers = buffer[8];
            }
        }
    }

    public class MsgMqttPropID
    {
        internal const MsgTypes MsgType = MsgTypes.MqttPropSetupInfo_Identity;
        internal const int MsgLength = 72;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            MqttPropSetupSchema schema = data.MqttPropSetup;

            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // Identity uses the same 72-byte layout as the telemetry identity message: two
                // 32-byte texts at offsets 8 and 40.
                schema.ClientID = MsgConverter.ToCleanString(buffer, 8, 32);
                schema.User = MsgConverter.ToCleanString(buffer, 40, 32);
                schema.IdentityRxTime = DateTime.Now;
            }
        }
    }

    public class MsgMqttPropPwd
    {
        internal const MsgTypes MsgType = MsgTypes.MqttPropSetupInfo_Password;
        internal const int MsgLength = 10;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            MqttPropSetupSchema schema = data.MqttPropSetup;

            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // Only a 16-bit password CRC arrives. Unlike the telemetry password message there
                // is no fingerprint CRC, hence 10 bytes rather than 12.
                schema.PwdCrc16 = BitConverter.ToUInt16(buffer, 8);
                schema.PasswordRxTime = DateTime.Now;
            }
        }
    }
}
