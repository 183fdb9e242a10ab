/*
 * Decodes the 68-byte shunt setup message into ShuntSetupSchema. The two-argument Parse stamps
 * DateTime.Now and calls the overload that takes a receive time. That overload checks the length,
 * skips the message when refresh is disabled, and writes every field under the schema lock. Fields
 * are packed without alignment, so UInt16 and Single values start at odd offsets such as 9, 11 and
 * 13, and the setup version sits mid-message at byte 45 instead of byte 8.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgShuntSetup
    {
        internal const MsgTypes MsgType = MsgTypes.ShuntSetupInfo;
        internal const int MsgLength = 68;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            var rxTime = DateTime.Now;
            Parse(buffer, data, rxTime);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer is null) throw new ArgumentNullException();
            if (buffer.Length != MsgLength) throw new ArgumentOutOfRangeException();

            ShuntSetupSchema schema = data.ShuntSetup;

            if (schema.DisableRefresh == true) return;

            lock (schema.thisLock)
            {
                // Byte 8 is the shunt type here, not the version; the enum cast keeps undefined
                // values.
                schema.ShuntTypeID = (ShuntTypes)buffer[8];

                schema.Scale16_volt = BitConverter.ToUInt16(buffer, 9);
                schema.Scale16_amp = BitConverter.ToUInt16(buffer, 11);

                // Both idle thresholds scale with Scale16_amp, so it must be assigned first from
                // bytes 11–12; reordering these lines would apply the previous message's scale.
                schema.ChargeIdle = MsgConverter.ToShuntAmp(buffer, 13, schema.Scale16_amp);
                schema.DischgIdle = MsgConverter.ToShuntAmp(buffer, 15, schema.Scale16_amp);

                // Four single-byte SOC values sit at 17–20, followed by three one-byte booleans
                // where any nonzero byte is true.
                schema.SocCountLo = MsgConverter.ToSoc(buffer, 17);
                schema.SocCountHi = MsgConverter.ToSoc(buffer, 18);
                schema.SocLoRecal = MsgConverter.ToSoc(buffer, 19);
                schema.SocHiRecal = MsgConverter.ToSoc(buffer, 20);

                schema.MonitorSocLoRecal = BitConverter.ToBoolean(buffer, 21);
                schema.MonitorSocHiRecal = BitConverter.ToBoolean(buffer, 22);
                schema.MonitorInBypassRecal = BitConverter.ToBoolean(buffer, 23);

                // The capacity arrives as a Single and is converted to decimal.
                schema.NomCapacity_mAh = (decimal)BitConverter.ToSingle(buffer, 24);

                schema.Granularity_volt = BitConverter.ToSingle(buffer, 28);
                schema.Granularity_amp = BitConverter.ToSingle(buffer, 32);
                schema.Granularity_mAh = BitConverter.ToSingle(buffer, 36);
                schema.Granularity_celcius = BitConverter.ToSingle(buffer, 40);
                // This is a one-byte boolean at 44; the next Single starts at 46, after byte 45,
                // which holds SetupVers.
                schema.ReverseFlow = BitConverter.ToBoolean(buffer, 44);

                schema.Granularity_va = BitConverter.ToSingle(buffer, 46);
                schema.Granularity_vah = BitConverter.ToSingle(buffer, 50);

                schema.Max16_Volt = BitConverter.ToUInt16(buffer, 54);
                schema.Max16_Charge = BitConverter.ToUInt16(buffer, 56);
                schema.Max16_Dischg = BitConverter.ToUInt16(buffer, 58);

                schema.FilterVolt = (ShuntFilterVoltModes)buffer[60];
                schema.FilterAmp = (ShuntFilterAmpModes)buffer[61];

                // The last three UInt16 values occupy bytes 62–67, ending exactly at the 68-byte
                // length.
                schema.Scale16_pw = BitConverter.ToUInt16(buffer, 62);
                schema.Max16Pw_Charge = BitConverter.ToUInt16(buffer, 64);
                schema.Max16Pw_Dischg = BitConverter.ToUInt16(buffer, 66);

                schema.CollectRxTime = rxTime;
                schema.SetupVers = buffer[45];
            }
        }
    }
}
