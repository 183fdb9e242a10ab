/*
 * Decodes the 68-byte general MQTT telemetry setup message into MqttTelemetrySetupSchema, the same
 * schema that the identity and password messages fill. The length is checked first, a disabled
 * refresh drops the message, and all fields are then written under the schema lock with
 * DateTime.Now as the receive time. Numbers come from BitConverter in host byte order, flags from
 * single bits of bytes 26 and 27, and the prefix and server from fixed-width text fields.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
#pragma warning disable IDE1006 // Naming Styles

    public class MsgMqTelemGen
    {
        internal const MsgTypes MsgType = MsgTypes.MqTelemSetupInfo_General;
        internal const int MsgLength = 68;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            MqttTelemetrySetupSchema schema = data.MqttTelemetrySetup;

            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // Byte 8 is the setup version and byte 9 the secure method; the enum cast accepts
                // any byte value.
                schema.SecureMethod = (MqttSecureMethods)buffer[9];
                // Port is unsigned, so a value above 32767 decodes correctly from bytes 10–11,
                // whereas the interval and limits below are signed Int16.
                schema.Port = BitConverter.ToUInt16(buffer, 10);
                schema.PollInterval = BitConverter.ToInt16(buffer, 12);

                schema.StatusMin = BitConverter.ToInt16(buffer, 14);
                schema.StatusMax = BitConverter.ToInt16(buffer, 16);

                schema.CellNodeMin = BitConverter.ToInt16(buffer, 20);
                schema.CellNodeMax = BitConverter.ToInt16(buffer, 22);
                schema.CellNodeBypMax = BitConverter.ToInt16(buffer, 24);

                // Byte 26 carries eight enable flags, bit 0 through bit 7; MsgConverter.ToBit
                // picks one bit per call.
                schema.Enable_Master = MsgConverter.ToBit(buffer, 26, BitPosition.Zero);
                schema.Enable_SysSetup = MsgConverter.ToBit(buffer, 26, BitPosition.One);

                schema.Enable_Limit = MsgConverter.ToBit(buffer, 26, BitPosition.Two);
                schema.Enable_OpStatus = MsgConverter.ToBit(buffer, 26, BitPosition.Three);
                schema.Enable_Exp = MsgConverter.ToBit(buffer, 26, BitPosition.Four);
                schema.Enable_Shunt = MsgConverter.ToBit(buffer, 26, BitPosition.Five);

                schema.Enable_StatC = MsgConverter.ToBit(buffer, 26, BitPosition.Six);
                schema.Enable_StatB = MsgConverter.ToBit(buffer, 26, BitPosition.Seven);

                // In byte 27, bits 0–2 are cell enables and bits 4–7 are the credential and time
                // options.
                schema.Enable_CellV = MsgConverter.ToBit(buffer, 27, BitPosition.Zero);
                schema.Enable_CellT = MsgConverter.ToBit(buffer, 27, BitPosition.One);
                schema.Enable_CellB = MsgConverter.ToBit(buffer, 27, BitPosition.Two);

                schema.UseFingerprint = MsgConverter.ToBit(buffer, 27, BitPosition.Four);
                schema.UsePassword = MsgConverter.ToBit(buffer, 27, BitPosition.Five);
                schema.UseCredientials = MsgConverter.ToBit(buffer, 27, BitPosition.Six);
                schema.SendUtcTime = MsgConverter.ToBit(buffer, 27, BitPosition.Seven);

                // Prefix takes 8 bytes (28–35) and Server takes 32 bytes (36–67), which ends
                // exactly at the 68-byte length.
                schema.Prefix = MsgConverter.ToCleanString(buffer, 28, 8);
                schema.Server = MsgConverter.ToCleanString(buffer, 36, 32);

                schema.CollectRxTime = DateTime.Now;
                schema.SetupVers = buffer[8];
            }
        }
    }
}
