/*
 * Decodes a fixed 56-byte live display status message in two stages. ParseBuffer checks the buffer
 * and reads every field into a new schema object, and Parse then copies that object section by
 * section into the cache, holding each section's lock only for its own group of values. Because
 * decoding finishes before the first write, a null or wrongly sized buffer, or any exception
 * thrown while converting fields, leaves the cache unchanged. Locks are never nested, so a reader
 * may briefly see a mix of new and old sections.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Schema;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// Live display Status information Rx message schema
    /// </summary>
    public class MsgStatusLiveDisplay_02
    {
        internal const MsgTypes MsgType = MsgTypes.StatusLiveDisplayInfo_02;
        /// <summary>
        /// Exact length ParseBuffer accepts; the final field sits at offset 55, the last byte of
        /// 56.
        /// </summary>
        internal const int MsgLength = 56;

        /// <summary>
        /// The system status section is locked twice, once up front for state and mode and once at
        /// the end for device time, counters and receive time.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            var parsed_data = ParseBuffer(buffer, data);
            var dtNow = DateTime.Now;

            // Populate all the data schema derivatives with the respective bits  =======================
            var dataSys = data.SystemStatus;
            lock (dataSys.thisLock)
            {
                dataSys.OpState = parsed_data.OpState;
                dataSys.AuthMode = parsed_data.AuthMode;
            }

            var dataCritical = data.ControlCriticalStatus;
            lock (dataCritical.thisLock)
            {
                dataCritical.IsBattOkState = parsed_data.Critical_IsBattOkState;
                dataCritical.IsTransition = parsed_data.Critical_IsTransition;
                dataCritical.CollectRxMisc = dtNow;
            }

            var dataThermal = data.ControlThermalStatus;
            lock (dataThermal.thisLock)
            {
                dataThermal.IsOnStateHeat = parsed_data.Thermal_IsOnStateHeat;
                dataThermal.IsOnStateCool = parsed_data.Thermal_IsOnStateCool;
                dataThermal.CollectRxMisc = dtNow;
            }

            // The charge section is written in two lock blocks with the discharge update between
            // them, and its CollectRxMisc is stamped only in the second block.
            var dataCharge = data.ControlChargeStatus;
            lock (dataCharge.thisLock)
            {
                dataCharge.IsOnState = parsed_data.Charge_IsOnState;
                dataCharge.IsLimPower = parsed_data.Charge_IsLimPower;
            }

            var dataDischg = data.ControlDischargeStatus;
            lock (dataDischg.thisLock)
            {
                dataDischg.IsOnState = parsed_data.Dischg_IsOnState;
                dataDischg.IsLimPower = parsed_data.Dischg_IsLimPower;
                dataDischg.CollectRxMisc = dtNow;
            }

            lock (dataCharge.thisLock)
            {
                dataCharge.hasCellsInBypass = parsed_data.Charge_hasCellsInBypass;
                dataCharge.hasBypassTempRelief = parsed_data.Charge_hasBypassTempRelief;
                dataCharge.CollectRxMisc = dtNow;
            }

            var cells = data.LiveCellStats;
            lock (cells.thisLock)
            {
                cells.MinCellVolt = parsed_data.MinCellVolt;
                cells.MaxCellVolt = parsed_data.MaxCellVolt;
                cells.AvgCellVolt = parsed_data.AvgCellVolt;
                cells.MinCellTemp = parsed_data.MinCellTemp;
                cells.MaxCellTemp = parsed_data.MaxCellTemp;
                cells.AvgCellTemp = parsed_data.AvgCellTemp;
                cells.NumOfCellsInBypass = parsed_data.NumOfCellsInBypass;
                cells.CollectRxMisc = dtNow;
            }

            var dataShunt = data.ShuntStatus;
            lock (dataShunt.thisLock)
            {
                dataShunt.Volt = parsed_data.Shunt_Volt;
                dataShunt.Amp = parsed_data.Shunt_Amp;
                dataShunt.PowerVA = parsed_data.Shunt_PowerVA;
                // The cache keeps only the lower-resolution SoC converted from the high-resolution
                // reading; the high-resolution value is available only in the schema returned by
                // ParseBuffer.
                dataShunt.SoC = MsgConverter.ToSocLoRes(parsed_data.Shunt_SocHiRes);
                dataShunt.NomCapacityToEmpty_mVAh = parsed_data.NomCapacityToEmpty_mVAh;

                dataShunt.CollectRxTime1 = dtNow;
            }

            var dataDaily = data.DailySession;
            lock (dataDaily.thisLock)
            {
                dataDaily.CumulShuntkWhCharge = parsed_data.DailyCumulShuntkWhCharge;
                dataDaily.CumulShuntkWhDischg = parsed_data.DailyCumulShuntkWhDischg;
                dataDaily.CriticalEvents = parsed_data.CriticalEvents;
                dataDaily.CollectRxMisc = dtNow;
            }

            // Written last, so CollectRxTime is set after every other section has been updated; it
            // takes a fresh clock reading rather than dtNow, so it can be slightly later than the
            // other sections' stamps.
            lock (dataSys.thisLock)
            {
                dataSys.DeviceTime = parsed_data.DeviceTime;

                dataSys.SetupVersGlobal = parsed_data.SetupVersGlobal;
                dataSys.SetupVersLifetime = parsed_data.SetupVersLifetime;
                dataSys.DiffBypassTicks = parsed_data.DiffBypassTicks;
                dataSys.DiffTempTicks = parsed_data.DiffTempTicks;
                dataSys.DiffVoltTicks = parsed_data.DiffVoltTicks;

                dataSys.MqttPollRxToken = parsed_data.MqttPollRxToken;

                dataSys.CollectRxTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Parses the buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        /// <returns><see cref="LiveDisplayStatusSchema" /> populated</returns>
        public static ILiveDisplayStatusSchema ParseBuffer(byte[] buffer, IDataCache data)
        {
            // The schema is created before the checks; on a bad buffer it is simply dropped,
            // because the method throws instead of returning it.
            var buff = new LiveDisplayStatusSchema();

            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Any length other than exactly 56 throws ArgumentOutOfRangeException, so the 40-byte
            // layout of MsgStatusLiveDisplay_01 and the 57-byte layout of MsgStatusLiveDisplay_03
            // are both rejected here.
            if (buffer.Length == MsgLength)
            {
                // Bytes 0 to 7 are not read; decoding starts at offset 8 with the state and mode
                // bytes, each cast to its enum without a range check.
                buff.OpState = (SysOpStates)buffer[8];
                buff.AuthMode = (SysAuthModes)buffer[9];
                // Byte 10 holds the critical and thermal flags at bit positions Zero, One, Three
                // and Four, and byte 11 holds the charge, discharge and bypass flags at positions
                // Zero to Five.
                buff.Critical_IsBattOkState = MsgConverter.ToBit(buffer, 10, BitPosition.Zero);
                buff.Critical_IsTransition = MsgConverter.ToBit(buffer, 10, BitPosition.One);
                buff.Thermal_IsOnStateHeat = MsgConverter.ToBit(buffer, 10, BitPosition.Three);
                buff.Thermal_IsOnStateCool = MsgConverter.ToBit(buffer, 10, BitPosition.Four);
                buff.Charge_IsOnState = MsgConverter.ToBit(buffer, 11, BitPosition.Zero);
                buff.Charge_IsLimPower = MsgConverter.ToBit(buffer, 11, BitPosition.One);
                buff.Dischg_IsOnState = MsgConverter.ToBit(buffer, 11, BitPosition.Two);
                buff.Dischg_IsLimPower = MsgConverter.ToBit(buffer, 11, BitPosition.Three);
                buff.Charge_hasCellsInBypass = MsgConverter.ToBit(buffer, 11, BitPosition.Four);
                buff.Charge_hasBypassTempRelief = MsgConverter.ToBit(buffer, 11, BitPosition.Five);
                buff.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);
                buff.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 14);
                buff.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 16);
                buff.MinCellTemp = MsgConverter.ToCelcius(buffer, 18);
                buff.MaxCellTemp = MsgConverter.ToCelcius(buffer, 19);
                buff.AvgCellTemp = MsgConverter.ToCelcius(buffer, 20);
                buff.NumOfCellsInBypass = buffer[21];
                // ToShuntVolt receives the cache as well as the bytes.
                buff.Shunt_Volt = MsgConverter.ToShuntVolt(buffer, 22, data);
                // The float is read in the machine's byte order and divided by 1000, so a stored
                // 12500.0 gives 12.5; a NaN or infinite float throws OverflowException when cast
                // to decimal.
                buff.Shunt_Amp = (decimal)BitConverter.ToSingle(buffer, 24) / 1000;
                buff.Shunt_PowerVA = (decimal)BitConverter.ToSingle(buffer, 28);
                // The high-resolution SoC starts at 32 and the next field at 34, so it spans two
                // bytes; the floats after it take four bytes each at 34, 38 and 42.
                buff.Shunt_SocHiRes = MsgConverter.ToSocHiRes(buffer, 32);
                buff.NomCapacityToEmpty_mVAh = (decimal)BitConverter.ToSingle(buffer, 34);
                buff.DailyCumulShuntkWhCharge = (decimal)BitConverter.ToSingle(buffer, 38);
                buff.DailyCumulShuntkWhDischg = (decimal)BitConverter.ToSingle(buffer, 42);
                buff.CriticalEvents = buffer[46];
                // The device time spans bytes 47 to 50, since the next field starts at 51.
                buff.DeviceTime = MsgConverter.ToDateTime(buffer, 47);
                // The last five bytes are single-byte version numbers and tick counters copied as
                // they are, ending at offset 55.
                buff.SetupVersGlobal = buffer[51];
                buff.SetupVersLifetime = buffer[52];
                buff.DiffBypassTicks = buffer[53];
                buff.DiffTempTicks = buffer[54];
                buff.DiffVoltTicks = buffer[55];
            }
            else
                throw new ArgumentOutOfRangeException();


            return buff;
        }
    }
}
