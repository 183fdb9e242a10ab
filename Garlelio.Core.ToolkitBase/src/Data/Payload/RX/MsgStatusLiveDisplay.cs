/*
 * Decodes a 59-byte live-display payload in two stages. ParseBuffer validates the buffer and fills
 * a fresh schema object without changing the cache. Parse then spreads that result across nine
 * cache sections, from system status and control flags to live cell stats, shunt and daily
 * session. Each section is written in its own unnested lock block and receives the same receive
 * time.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{

    /// <summary>
    /// Compact payload for display in Silent mode. 
    /// Only displayed at 2s interval
    /// Overwrite data in StatusComms when rx
    /// </summary>
    public partial class MsgStatusLiveDisplay
    {
        internal const MsgTypes MsgType = MsgTypes.StatusLiveDisplayInfo;
        /// <summary>
        /// ParseBuffer rejects any buffer that is not exactly this many bytes long.
        /// </summary>
        internal const int MsgLength = 59;

        [ExcludeFromCodeCoverage]
        public static void Parse(byte[] buffer, IDataCache data)
        {
            // Decoding happens before any lock is taken, so a null, wrong-length or unconvertible
            // buffer throws with the cache still untouched.
            var result = ParseBuffer(buffer, data);

            // The receive time is taken after decoding, and unlike the other parsers there is no
            // overload for supplying it.
            var rxTime = DateTime.Now;

            var sys = data.SystemStatus;
            // Locks are taken one at a time and never nested. A reader can therefore see some
            // sections already updated from this message while others still hold older values.
            lock (sys.thisLock)
            {
                sys.OpState = result.OpState;
                sys.AuthMode = result.AuthMode;

                sys.MqttIsActiveBroadcast = result.IsActiveBroadcast;
            }

            var critical = data.ControlCriticalStatus;
            lock (critical.thisLock)
            {
                critical.IsBattOkState = result.Critical_IsBattOkState;
                critical.IsTransition = result.Critical_IsTransition;
                critical.CollectRxMisc = rxTime;
            }

            var thermal = data.ControlThermalStatus;
            lock (thermal.thisLock)
            {
                thermal.IsOnStateHeat = result.Thermal_IsOnStateHeat;
                thermal.IsOnStateCool = result.Thermal_IsOnStateCool;
                thermal.CollectRxMisc = rxTime;
            }

            var charge = data.ControlChargeStatus;
            lock (charge.thisLock)
            {
                charge.IsOnState = result.Charge_IsOnState;
                charge.IsLimPower = result.Charge_IsLimPower;
                charge.CollectRxMisc = rxTime;
            }

            var dischg = data.ControlDischargeStatus;
            lock (dischg.thisLock)
            {
                dischg.IsOnState = result.Dischg_IsOnState;
                dischg.IsLimPower = result.Dischg_IsLimPower;
                dischg.CollectRxMisc = rxTime;
            }

            // ControlChargeStatus is locked a second time in a separate block. Between the two
            // blocks, a reader can see the on and limit flags updated while the bypass flags are
            // still old. CollectRxMisc is written in both blocks.
            lock (charge.thisLock)
            {
                charge.hasCellsInBypass = result.Charge_hasCellsInBypass;
                charge.hasBypassTempRelief = result.Charge_hasBypassTempRelief;
                charge.CollectRxMisc = rxTime;
            }

            var live = data.LiveCellStats;
            lock (live.thisLock)
            {
                live.MinCellVolt = result.MinCellVolt;
                live.MaxCellVolt = result.MaxCellVolt;
                live.AvgCellVolt = result.AvgCellVolt;
                live.MinCellTemp = result.MinCellTemp;
                live.MaxCellTemp = result.MaxCellTemp;
                live.AvgCellTemp = result.AvgCellTemp;
                live.NumOfCellsInBypass = result.NumOfCellsInBypass;
                live.CollectRxMisc = rxTime;
            }

            var shunt = data.ShuntStatus;
            lock (shunt.thisLock)
            {
                shunt.Volt = result.Shunt_Volt;
                shunt.Amp = result.Shunt_Amp;
                shunt.PowerVA = result.Shunt_PowerVA;

                // The schema keeps the high-resolution value, but the shunt stores the result of
                // MsgConverter.ToSocLoRes.
                shunt.SoC = MsgConverter.ToSocLoRes(result.Shunt_SocHiRes);

                shunt.NomCapacityToEmpty_mVAh = result.NomCapacityToEmpty_mVAh;

                shunt.CollectRxMisc = rxTime;
            }

            var session = data.DailySession;
            lock (session.thisLock)
            {
                session.CumulShuntkWhCharge = result.DailyCumulShuntkWhCharge;
                session.CumulShuntkWhDischg = result.DailyCumulShuntkWhDischg;
                session.CriticalEvents = result.CriticalEvents;
                session.CollectRxMisc = rxTime;
            }

            // Device time, config versions, diff ticks and the MQTT poll token go into
            // SystemStatus last, with CollectRxTime stamped after them.
            lock (sys.thisLock)
            {
                sys.DeviceTime = result.DeviceTime;
                sys.SetupVersGlobal = result.SetupVersGlobal;
                sys.SetupVersLifetime = result.SetupVersLifetime;
                sys.DiffBypassTicks = result.DiffBypassTicks;
                sys.DiffTempTicks = result.DiffTempTicks;
                sys.DiffVoltTicks = result.DiffVoltTicks;
                sys.DiffLogicTicks = result.DiffLogicTicks;
                sys.DiffParamTicks = result.DiffParamTicks;
                sys.MqttPollRxToken = result.MqttPollRxToken;
                sys.CollectRxTime = rxTime;
            }
        }

        /// <summary>
        /// Returns the decoded payload as an ILiveDisplayStatusSchema and writes nothing to the
        /// cache. The cache is only passed on to ToShuntVolt. This lets a caller inspect a payload
        /// without applying it.
        /// </summary>
        public static ILiveDisplayStatusSchema ParseBuffer(byte[] buffer, IDataCache data)
        {
            // The result is created before validation. If a check throws, the result is simply
            // discarded.
            var result = new LiveDisplayStatusSchema();

            if (buffer is null)
            {
                throw new ArgumentNullException();
            }


            if (buffer.Length != MsgLength)
            {
                throw new ArgumentOutOfRangeException();
            }

            // The enum casts are unchecked, so an out-of-range byte is kept as a raw number.
            result.OpState = (SysOpStates)buffer[MsgIndex.OpState];
            result.AuthMode = (SysAuthModes)buffer[MsgIndex.AuthMode];

            // Flag byte 1 supplies bits 0, 1, 3, 4 and 7, and bits 2, 5 and 6 are not read. A
            // value of 0x81 sets only Critical_IsBattOkState and IsActiveBroadcast.
            result.Critical_IsBattOkState = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag1, BitPosition.Zero);
            result.Critical_IsTransition = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag1, BitPosition.One);
            result.Thermal_IsOnStateHeat = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag1, BitPosition.Three);
            result.Thermal_IsOnStateCool = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag1, BitPosition.Four);
            result.IsActiveBroadcast = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag1, BitPosition.Seven);

            // Flag byte 2 supplies bits 0 to 5. A value of 0x05 sets only Charge_IsOnState and
            // Dischg_IsOnState.
            result.Charge_IsOnState = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag2, BitPosition.Zero);
            result.Charge_IsLimPower = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag2, BitPosition.One);
            result.Dischg_IsOnState = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag2, BitPosition.Two);
            result.Dischg_IsLimPower = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag2, BitPosition.Three);
            result.Charge_hasCellsInBypass = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag2, BitPosition.Four);
            result.Charge_hasBypassTempRelief = MsgConverter.ToBit(buffer, MsgIndex.CriticalStateFlag2, BitPosition.Five);

            result.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, MsgIndex.CellMinVolt);
            result.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, MsgIndex.CellMaxVolt);
            result.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, MsgIndex.CellAvgVolt);

            result.MinCellTemp = MsgConverter.ToCelcius(buffer, MsgIndex.CellMinTemp);
            result.MaxCellTemp = MsgConverter.ToCelcius(buffer, MsgIndex.CellMaxTemp);
            result.AvgCellTemp = MsgConverter.ToCelcius(buffer, MsgIndex.CellAvgTemp);
            result.NumOfCellsInBypass = buffer[MsgIndex.CellInBypass];

            result.Shunt_Volt = MsgConverter.ToShuntVolt(buffer, MsgIndex.ShuntMainV, data);
            // The float is divided by 1000 after decimal conversion, so -3000.0 gives -3. A NaN or
            // infinite float makes Convert.ToDecimal throw OverflowException. Here that exception
            // is not wrapped, and it is raised before the cache is touched.
            result.Shunt_Amp = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntCurrLo)) / 1000;
            result.Shunt_PowerVA = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntPowerLo));
            result.Shunt_SocHiRes = MsgConverter.ToSocHiRes(buffer, MsgIndex.ShuntSocHiRes);
            result.NomCapacityToEmpty_mVAh = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntRemainELo));


            // These are counters that are reset on startup 
            // or they roll over at 24hr or 48hr.
            // energy session counter
            // from last power up session (wall), Cumulative
            result.DailyCumulShuntkWhCharge = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.CumulShuntkWhCharge));
            // Both energy totals are four-byte floats converted to decimal, and they carry the
            // same overflow behaviour as the shunt floats.
            result.DailyCumulShuntkWhDischg = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.CumulShuntkWhDischg));
            // The critical event count is a single byte, so it ranges from 0 to 255.
            result.CriticalEvents = buffer[MsgIndex.CriticalEventCount];

            // last poll
            result.DeviceTime = MsgConverter.ToDateTime(buffer, MsgIndex.DateTime);
            result.SetupVersGlobal = buffer[MsgIndex.ConfigVersGlobal];
            result.SetupVersLifetime = buffer[MsgIndex.ConfigVersLifetime];
            result.DiffBypassTicks = buffer[MsgIndex.DiffBypassTicks];
            result.DiffTempTicks = buffer[MsgIndex.DiffTempTicks];
            result.DiffVoltTicks = buffer[MsgIndex.DiffVoltTicks];
            result.DiffLogicTicks = buffer[MsgIndex.DiffLogicTicks];
            result.DiffParamTicks = buffer[MsgIndex.DiffParamTicks];
            // The poll token is copied as a raw byte, which Parse then writes into SystemStatus.
            result.MqttPollRxToken = buffer[MsgIndex.MqttPollRx];

            return result;
        }
    }

}
