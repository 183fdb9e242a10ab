/*
 * Decodes a fixed 40-byte live display status message and writes its values straight into the
 * shared data cache. Parse checks the buffer, then reads fixed offsets from byte 8 onward and
 * copies each group of values into the matching cache section, holding that section's own lock for
 * just that group. One timestamp taken at the start stamps most sections, so they share a receive
 * time. Locks are never nested, so another thread can see some sections already updated and others
 * not yet.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// Live display Status information Rx message schema
    /// </summary>
    public class MsgStatusLiveDisplay_01
    {
        internal const MsgTypes MsgType = MsgTypes.StatusLiveDisplayInfo_01;
        /// <summary>
        /// Exact byte count Parse accepts; the last field read, a 4-byte float at offset 36, ends
        /// at byte 39, the final byte of a 40-byte buffer.
        /// </summary>
        internal const int MsgLength = 40;

        /// <summary>
        /// Throws before anything is written when the buffer is null or not exactly MsgLength long,
        /// so a rejected message leaves the cache unchanged; shorter and longer buffers are
        /// rejected alike.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length == MsgLength)
            {
                // Taken once so that every section stamped with it records the same receive time.
                var dtNow = DateTime.Now;

                // Populate all the data schema derivatives with the respective bits  =======================
                var dataSys = data.SystemStatus;
                lock (dataSys.thisLock)
                {
                    // Unlike the other sections, the system status time is a fresh clock reading
                    // rather than dtNow.
                    dataSys.CollectRxTime = DateTime.Now;
                    // The raw byte is cast to the enum without a range check, so an undefined
                    // value is stored as it is.
                    dataSys.OpState = (SysOpStates)buffer[8];
                }

                var dataShunt = data.ShuntStatus;
                lock (dataShunt.thisLock)
                {
                    dataShunt.SoC = MsgConverter.ToSoc(buffer, 9);
                }

                var dataCritical = data.ControlCriticalStatus;
                lock (dataCritical.thisLock)
                {
                    // Byte 10 carries the critical and thermal flags; bit position Two is not
                    // read.
                    dataCritical.IsBattOkState = MsgConverter.ToBit(buffer, 10, BitPosition.Zero);
                    dataCritical.IsTransition = MsgConverter.ToBit(buffer, 10, BitPosition.One);
                    dataCritical.CollectRxMisc = dtNow;
                }

                var dataThermal = data.ControlThermalStatus;
                lock (dataThermal.thisLock)
                {
                    dataThermal.IsOnStateHeat = MsgConverter.ToBit(buffer, 10, BitPosition.Three);
                    dataThermal.IsOnStateCool = MsgConverter.ToBit(buffer, 10, BitPosition.Four);
                    dataThermal.CollectRxMisc = dtNow;
                }

                // The charge section is written in two lock blocks with the discharge update
                // between them, and its CollectRxMisc is stamped only in the second block.
                var dataCharge = data.ControlChargeStatus;
                lock (dataCharge.thisLock)
                {
                    dataCharge.IsOnState = MsgConverter.ToBit(buffer, 11, BitPosition.Zero);
                    dataCharge.IsLimPower = MsgConverter.ToBit(buffer, 11, BitPosition.One);
                }
                var dataDischg = data.ControlDischargeStatus;
                lock (dataDischg.thisLock)
                {
                    dataDischg.IsOnState = MsgConverter.ToBit(buffer, 11, BitPosition.Two);
                    dataDischg.IsLimPower = MsgConverter.ToBit(buffer, 11, BitPosition.Three);
                    dataDischg.CollectRxMisc = dtNow;
                }

                lock (dataCharge.thisLock)
                {
                    dataCharge.hasCellsInBypass = MsgConverter.ToBit(buffer, 11, BitPosition.Four);
                    dataCharge.hasBypassTempRelief = MsgConverter.ToBit(buffer, 11, BitPosition.Five);
                    dataCharge.CollectRxMisc = dtNow;
                }

                var cells = data.LiveCellStats;
                lock (cells.thisLock)
                {
                    // Cell voltages sit two bytes apart at 12, 14 and 16, while the three
                    // temperatures take one byte each at 18, 19 and 20.
                    cells.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);
                    cells.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 14);
                    cells.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 16);
                    cells.MinCellTemp = MsgConverter.ToCelcius(buffer, 18);
                    cells.MaxCellTemp = MsgConverter.ToCelcius(buffer, 19);
                    cells.AvgCellTemp = MsgConverter.ToCelcius(buffer, 20);
                    cells.NumOfCellsInBypass = buffer[21];
                    cells.CollectRxMisc = dtNow;
                }

                lock (dataShunt.thisLock)
                {
                    // ToShuntVolt receives the cache as well as the bytes.
                    dataShunt.Volt = MsgConverter.ToShuntVolt(buffer, 22, data);
                    // The float is read in the machine's byte order and divided by 1000, so a
                    // stored 12500.0 becomes an Amp of 12.5; casting a NaN or infinite float to
                    // decimal throws OverflowException, by which point earlier sections have
                    // already been written.
                    dataShunt.Amp = (decimal)BitConverter.ToSingle(buffer, 24) / 1000;
                    dataShunt.PowerVA = (decimal)BitConverter.ToSingle(buffer, 28);

                    dataShunt.CollectRxTime1 = dtNow;
                }

                var dataDaily = data.DailySession;
                lock (dataDaily.thisLock)
                {
                    // Two 4-byte floats at 32 and 36 fill the end of the message.
                    dataDaily.CumulShuntkWhCharge = (decimal)BitConverter.ToSingle(buffer, 32);
                    dataDaily.CumulShuntkWhDischg = (decimal)BitConverter.ToSingle(buffer, 36);
                    dataDaily.CollectRxMisc = dtNow;
                }
            }
            else
                throw new ArgumentOutOfRangeException();
        }
    }
}
