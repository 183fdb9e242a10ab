/*
 * Decodes the 46-byte MQTT timing setup message into MqttTimingSetupSchema. The two-argument Parse
 * stamps DateTime.Now and hands off to the overload that takes an explicit receive time. Fields
 * fall into an Active group (flag byte 13, Int16 values at 14–27) and a Bkgnd group (flag byte 12,
 * Int16 values at 30–43). SetupMin at 28 and SetupMax at 44 sit around them.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgMqttPropTiming
    {
        internal const MsgTypes MsgType = MsgTypes.MqttPropSetupInfo_Timing;
        internal const int MsgLength = 46;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            var rxTime = DateTime.Now;
            Parse(buffer, data, rxTime);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            MqttTimingSetupSchema schema = data.MqttTimingSetup;

            // Returns before taking the lock, so a disabled schema keeps its previous receive time
            // and version.
            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                schema.DeviceFlags = buffer[9];
                schema.LicenseRef = BitConverter.ToUInt16(buffer, 10);

                schema.Bkgnd_FlagA = buffer[12];
                schema.Active_FlagA = buffer[13];

                // Each Int16 takes two bytes in host byte order, so offsets advance by 2. The
                // Active block at 14, 16, …, 26 mirrors the Bkgnd block at 30, 32, …, 42, sixteen
                // bytes later.
                schema.Active_StatusMin = BitConverter.ToInt16(buffer, 14);
                schema.Active_StatusMax = BitConverter.ToInt16(buffer, 16);
                schema.Active_SlowMax = BitConverter.ToInt16(buffer, 18);
                schema.Active_SessionNom = BitConverter.ToInt16(buffer, 20);

                schema.Active_CellNodeMin = BitConverter.ToInt16(buffer, 22);
                schema.Active_CellNodeMax = BitConverter.ToInt16(buffer, 24);
                schema.Active_CellNodeBypMax = BitConverter.ToInt16(buffer, 26);

                schema.SetupMin = BitConverter.ToInt16(buffer, 28);

                schema.Bkgnd_StatusMin = BitConverter.ToInt16(buffer, 30);
                schema.Bkgnd_StatusMax = BitConverter.ToInt16(buffer, 32);
                schema.Bkgnd_SlowMax = BitConverter.ToInt16(buffer, 34);
                schema.Bkgnd_SessionNom = BitConverter.ToInt16(buffer, 36);

                schema.Bkgnd_CellNodeMin = BitConverter.ToInt16(buffer, 38);
                schema.Bkgnd_CellNodeMax = BitConverter.ToInt16(buffer, 40);
                schema.Bkgnd_CellNodeBypMax = BitConverter.ToInt16(buffer, 42);

                // Bytes 44–45 are the last two of the message.
                schema.SetupMax = BitConverter.ToInt16(buffer, 44);

                schema.CollectRxTime = rxTime;
                schema.SetupVers = buffer[8];
            }
        }
    }
}
