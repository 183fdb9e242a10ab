/*
 * Decodes a fixed 57-byte live display status message, which has the same field layout as the
 * 56-byte message of MsgStatusLiveDisplay_02 plus one more tick counter at offset 56. ParseBuffer
 * validates the buffer and reads every field into a new schema object, and Parse then copies that
 * object into the cache one section at a time, holding each section's own lock only for its group.
 * Decoding ends before the first write, so a rejected or unconvertible buffer leaves the cache
 * unchanged. One timestamp taken after decoding stamps every section, the system receive time
 * included.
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
    public class MsgStatusLiveDisplay_03
    {
        internal const MsgTypes MsgType = MsgTypes.StatusLiveDisplayInfo_03;
        /// <summary>
        /// Exact length ParseBuffer accepts; the added counter at offset 56 is the final byte of
        /// 57.
        /// </summary>
        internal const int MsgLength = 57;

        /// <summary>
        /// Locks are taken one at a time and never nested, so another thread can observe some
        /// sections updated and others still holding the previous message.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            var parsed_data = ParseBuffer(buffer, data);
            // Taken once after decoding, so all sections, including the system status at the end,
            // share this same receive time.
            var dtNow = DateTime.Now;

            // Populate all the data schema derivatives with the respective bits  =======================
            var dataSys = data.SystemStatus;
            // The system status section is locked here for state and mode, and again at the end
            // for device time, counters and receive time.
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
                // Only the lower-resolution SoC derived from the high-resolution reading is stored
                // in the cache.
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
            
            // Written last, so CollectRxTime changes only after every other section has been
            // updated.
            lock (dataSys.thisLock)
            {
                dataSys.DeviceTime = parsed_data.DeviceTime;

                dataSys.SetupVersGlobal = parsed_data.SetupVersGlobal;
                dataSys.SetupVersLifetime = parsed_data.SetupVersLifetime;
                dataSys.DiffBypassTicks = parsed_data.DiffBypassTicks;
                dataSys.DiffTempTicks = parsed_data.DiffTempTicks;
                dataSys.DiffVoltTicks = parsed_data.DiffVoltTicks;
                dataSys.DiffLogicTicks = parsed_data.DiffLogicTicks;
                dataSys.CollectRxTime = dtNow;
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
            // The schema is created before the checks and is dropped when the method throws.
            var buff = new LiveDisplayStatusSchema();

            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // A buffer of 56 bytes is rejected here even though it matches every field except the
            // last, because the check demands exactly 57.
            if (buffer.Length == MsgLength)
            {
                // Bytes 0 to 7 are not read; the state and mode bytes are cast to their enums
                // without a range check.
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
                // Cell voltages are spaced two bytes apart at 12, 14 and 16, and the temperatures
                // take one byte each at 18, 19 and 20.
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
                // The high-resolution SoC spans bytes 32 and 33, and the floats after it take four
                // bytes each at 34, 38 and 42.
                buff.Shunt_SocHiRes = MsgConverter.ToSocHiRes(buffer, 32);
                buff.NomCapacityToEmpty_mVAh = (decimal)BitConverter.ToSingle(buffer, 34);
                buff.DailyCumulShuntkWhCharge = (decimal)BitConverter.ToSingle(buffer, 38);
                buff.DailyCumulShuntkWhDischg = (decimal)BitConverter.ToSingle(buffer, 42);
                buff.CriticalEvents = buffer[46];
                // The device time spans bytes 47 to 50, since the next field starts at 51.
                buff.DeviceTime = MsgConverter.ToDateTime(buffer, 47);
                buff.SetupVersGlobal = buffer[51];
                buff.SetupVersLifetime = buffer[52];
                buff.DiffBypassTicks = buffer[53];
                buff.DiffTempTicks = buffer[54];
                buff.DiffVoltTicks = buffer[55];
                // This counter is the only field not present in the 56-byte layout.
                buff.DiffLogicTicks = buffer[56];
            }
            else
                throw new ArgumentOutOfRangeException();


            return buff;
        }
    }
}
