/*
 * Decodes a fixed 75-byte discharge event-log packet into an IEventLogDischargeSchema and
 * publishes it into the shared IDataCache. ParseBuffer does only the decoding, filling a fresh
 * object from fixed byte offsets. Parse wraps it: it copies that object into
 * data.RecentLogDischarge under the record's lock, stamps the receive time and then raises a
 * subscription notification. Mapper is a separate path that takes an already decoded record and
 * spreads its fields over several live status schemas, each updated under its own lock. The
 * two-argument Parse only supplies DateTime.Now as the receive time.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// Holds no instance state; every member is static and works only on the buffer and cache
    /// passed in.
    /// </summary>
    public class MsgEventLogDischarge
    {
        /// <summary>
        /// Message type identifier paired with this parser; the methods in this class do not read
        /// it themselves.
        /// </summary>
        internal const MsgTypes MsgType = MsgTypes.EventLog_Discharge;
        /// <summary>
        /// Exact byte count both Parse and ParseBuffer require. The last byte read is offset 74, so
        /// 75 bytes cover offsets 0..74 with nothing spare. Bytes 0..7 are never read by this
        /// class.
        /// </summary>
        internal const int MsgLength = 75;

        /// <summary>
        /// Uses the local clock at the moment of the call as the receive time, so the stamp marks
        /// when parsing started rather than any earlier arrival time.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            DateTime rxTime = DateTime.Now;
            MsgEventLogDischarge.Parse(buffer, data, rxTime);
        }

        /// <summary>
        /// Unlike ParseBuffer, this overload ignores a buffer of the wrong length: nothing is
        /// updated and no notification fires. A null buffer still throws ArgumentNullException,
        /// with no parameter name.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
                throw new ArgumentNullException();

            // Because the length is checked here first, ParseBuffer's ArgumentOutOfRangeException
            // can never be raised through this path.
            if (buffer.Length == MsgEventLogDischarge.MsgLength)
            {
                // Decoding into a temporary object happens outside the lock. The lock on the live
                // record is then held only for the copy and the timestamp, so a reader holding the
                // same lock cannot see the record half decoded.
                IEventLogDischargeSchema tempData = ParseBuffer(buffer, data);
                // The object obtained from the cache is updated in place rather than replaced.
                EventLogDischargeSchema liveData = data.RecentLogDischarge;

                // Any code that wants a consistent view of RecentLogDischarge has to lock this
                // same thisLock object.
                lock (liveData.thisLock)
                {
                    liveData.Copy(tempData);
                    // The receive time comes from the caller, not from the packet; the device's
                    // own clock value travels separately in DeviceTime.
                    liveData.CollectRxTime = rxTime;
                }
                // The notification is raised after the lock is released, so handlers that lock the
                // record themselves do not nest inside this lock. It fires once for every accepted
                // 75-byte packet.
                data.Subscriptions.OnEventLog_Warning();
            }
        }

        /// <summary>
        /// Builds a new EventLogDischargeSchema and fills it from fixed offsets without touching
        /// any live record in the cache; data is used only by the shunt-voltage conversion. Throws
        /// ArgumentNullException for null and ArgumentOutOfRangeException for any length other than
        /// 75. Multi-byte integers and floats are read with BitConverter, so they use the byte
        /// order of the running machine.
        /// </summary>
        public static IEventLogDischargeSchema ParseBuffer(byte[] buffer, IDataCache data)
        {
            EventLogDischargeSchema payload = new EventLogDischargeSchema();

            if (buffer == null)
                throw new ArgumentNullException();

            // Shunt_Amp reads a float at 50..53, casts it to decimal and divides by 1000, so a raw
            // 2500.0 becomes 2.5. A NaN or infinite float makes that decimal cast throw
            // OverflowException, and the same holds for the bypass-session floats. The charge and
            // discharge targets at 56..63 are stored as raw UInt16 values without any unit
            // conversion. The PlcPowerRates casts at 67..69 do not validate, so an undefined byte
            // is kept as a numeric enum value. Bytes 70..74 are flag bytes read one BitPosition at
            // a time, and Input5_SigIn, OutputPwm1 and OutputPwm2 are stored as ushort 1 or 0
            // rather than bool.
            if (buffer.Length == MsgEventLogDischarge.MsgLength)
            {
                // Deserialize the packet for this Class.

                // BYTE 8..11 -> DateTime
                payload.DeviceTime = MsgConverter.ToDateTime(buffer, 8);

                // BYTE 12..13 -> UInt16 [mV]
                payload.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);

                // BYTE 14..15 -> UInt16 [mV]
                payload.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 14);

                // BYTE 16 -> Byte [0..71]
                payload.MinCellVolt_ID = (byte)buffer[16];

                // BYTE 17 -> Byte [0..71]
                payload.MaxCellVolt_ID = (byte)buffer[17];

                // BYTE 18 -> Byte [*C]
                payload.MinCellTemp = MsgConverter.ToCelcius(buffer, 18);

                // BYTE 19 -> Byte [*C]
                payload.MaxCellTemp = MsgConverter.ToCelcius(buffer, 19);

                // BYTE 20 -> Byte [0..71]
                payload.MinCellTemp_ID = (byte)buffer[20];

                // BYTE 21 -> Byte [0..71]
                payload.MaxCellTemp_ID = (byte)buffer[21];

                // BYTE 22..23 -> UInt16 [0.01..1 Amps]
                payload.MinBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 22);

                // BYTE 24..25 -> UInt16 [0.01..1 Amps]
                payload.MaxBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 24);

                // BYTE 26 -> Byte [0..71]
                payload.MinBypassPWM_ID = (byte)buffer[26];

                // BYTE 27 -> Byte [0..71]
                payload.MaxBypassPWM_ID = (byte)buffer[27];

                // BYTE 28 -> Byte [*C]
                payload.MinBypassTemp = MsgConverter.ToCelcius(buffer, 28);

                // BYTE 29 -> Byte [*C]
                payload.MaxBypassTemp = MsgConverter.ToCelcius(buffer, 29);

                // BYTE 30 -> Byte [0..71]
                payload.MinBypassTemp_ID = (byte)buffer[30];

                // BYTE 31 -> Byte [0..71]
                payload.MaxBypassTemp_ID = (byte)buffer[31];

                // BYTE 32..33 -> UInt16 [mV]
                payload.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, 32);

                // BYTE 34 -> Byte [*C]
                payload.AvgCellTemp = MsgConverter.ToCelcius(buffer, 34);

                // BYTE 35 -> Byte
                payload.NumOfCellsInBypass = (byte)buffer[35];

                // BYTE 36 -> Byte
                payload.NumOfCellsActive = (byte)buffer[36];

                // BYTE 37 -> Byte
                payload.NumOfCells = (byte)buffer[37];

                // BYTE 38..41 -> Single
                payload.MinBypassSession = (decimal)BitConverter.ToSingle(buffer, 38);

                // BYTE 42..45 -> Single
                payload.MaxBypassSession = (decimal)BitConverter.ToSingle(buffer, 42);

                // BYTE 46 -> Byte [0..71]
                payload.MinBypassSession_ID = (byte)buffer[46];

                // BYTE 47 -> Byte [0..71]
                payload.MaxBypassSession_ID = (byte)buffer[47];

                // BYTE 48..49 -> UInt16 [mV]
                payload.Shunt_Volt = MsgConverter.ToShuntVolt(buffer, 48, data);

                // BYTE 50..53 -> Single
                payload.Shunt_Amp = (decimal)BitConverter.ToSingle(buffer, 50) / 1000M;

                // BYTE 54..55 -> UInt16 [0.001%]
                payload.Shunt_SocHiRes = MsgConverter.ToSocHiRes(buffer, 54);

                // BYTE 56..57 -> UInt16 [mV]
                payload.Charge_TargetVolt = BitConverter.ToUInt16(buffer, 56);

                // BYTE 58..59 -> UInt16 [mAmps]
                payload.Charge_TargetAmp = BitConverter.ToUInt16(buffer, 58);

                // BYTE 60..61 -> UInt16 [mV]
                payload.Dischg_TargetVolt = BitConverter.ToUInt16(buffer, 60);

                // BYTE 62..63 -> UInt16 [mAmps]
                payload.Dischg_TargetAmp = BitConverter.ToUInt16(buffer, 62);

                // BYTE 64..65 -> UInt16 [mV]
                payload.SupplyVolt = MsgConverter.ToSupplyV(buffer, 64);

                // BYTE 66 -> Byte [*C]
                payload.AmbientTemp = MsgConverter.ToCelcius(buffer, 66);

                // BYTE 67 -> Byte
                payload.AltPowerRateState = (PlcPowerRates)buffer[67];

                // BYTE 68 -> Byte
                payload.PowerRateState = (PlcPowerRates)buffer[68];

                // BYTE 69 -> Byte
                payload.PowerRateCalc = (PlcPowerRates)buffer[69];

                // BYTE 70 -> Byte
                payload.IsOnState = MsgConverter.ToBit(buffer, 70, BitPosition.Zero);

                // BYTE 70 -> Byte
                payload.IsLimPower = MsgConverter.ToBit(buffer, 70, BitPosition.One);

                // BYTE 70 -> Byte
                payload.IsTransition = MsgConverter.ToBit(buffer, 70, BitPosition.Two);

                // BYTE 70 -> Byte
                payload.hasCellVoltLo = MsgConverter.ToBit(buffer, 70, BitPosition.Three);

                // BYTE 70 -> Byte
                payload.hasCellVoltPause = MsgConverter.ToBit(buffer, 70, BitPosition.Four);

                // BYTE 70 -> Byte
                payload.hasCellVoltLimPower = MsgConverter.ToBit(buffer, 70, BitPosition.Five);

                // BYTE 70 -> Byte
                payload.hasCellTempLo = MsgConverter.ToBit(buffer, 70, BitPosition.Six);

                // BYTE 70 -> Byte
                payload.hasCellTempHi = MsgConverter.ToBit(buffer, 70, BitPosition.Seven);

                // BYTE 71 -> Byte
                payload.hasAmbientTempLo = MsgConverter.ToBit(buffer, 71, BitPosition.Zero);

                // BYTE 71 -> Byte
                payload.hasAmbientTempHi = MsgConverter.ToBit(buffer, 71, BitPosition.One);

                // BYTE 71 -> Byte
                payload.hasSupplyVoltLo = MsgConverter.ToBit(buffer, 71, BitPosition.Two);

                // BYTE 71 -> Byte
                payload.hasSupplyVoltPause = MsgConverter.ToBit(buffer, 71, BitPosition.Three);

                // BYTE 71 -> Byte
                payload.hasShuntVoltLo = MsgConverter.ToBit(buffer, 71, BitPosition.Four);

                // BYTE 71 -> Byte
                payload.hasShuntVoltPause = MsgConverter.ToBit(buffer, 71, BitPosition.Five);

                // BYTE 71 -> Byte
                payload.hasShuntVoltLimPower = MsgConverter.ToBit(buffer, 71, BitPosition.Six);

                // BYTE 72 -> Byte
                payload.hasShuntSocLo = MsgConverter.ToBit(buffer, 72, BitPosition.Zero);

                // BYTE 72 -> Byte
                payload.hasShuntSocPause = MsgConverter.ToBit(buffer, 72, BitPosition.One);

                // BYTE 72 -> Byte
                payload.IsBattOkState = MsgConverter.ToBit(buffer, 72, BitPosition.Five);

                // BYTE 72 -> Byte
                payload.Charge_IsOnState = MsgConverter.ToBit(buffer, 72, BitPosition.Six);

                // BYTE 72 -> Byte
                payload.Charge_IsLimPower = MsgConverter.ToBit(buffer, 72, BitPosition.Seven);

                // BYTE 73 -> Byte
                payload.OutputFet5 = MsgConverter.ToBit(buffer, 73, BitPosition.Zero);

                // BYTE 73 -> Byte
                payload.OutputFet6 = MsgConverter.ToBit(buffer, 73, BitPosition.One);

                // BYTE 73 -> Byte
                payload.OutputFet7 = MsgConverter.ToBit(buffer, 73, BitPosition.Two);

                // BYTE 73 -> Byte
                payload.OutputFet8 = MsgConverter.ToBit(buffer, 73, BitPosition.Three);

                // BYTE 73 -> Byte
                payload.OutputRelay1 = MsgConverter.ToBit(buffer, 73, BitPosition.Four);

                // BYTE 73 -> Byte
                payload.OutputRelay2 = MsgConverter.ToBit(buffer, 73, BitPosition.Five);

                // BYTE 73 -> Byte
                payload.OutputRelay3 = MsgConverter.ToBit(buffer, 73, BitPosition.Six);

                // BYTE 73 -> Byte
                payload.OutputRelay4 = MsgConverter.ToBit(buffer, 73, BitPosition.Seven);

                // BYTE 74 -> Byte
                payload.Input1_RunIdleMode = MsgConverter.ToBit(buffer, 74, BitPosition.Zero);

                // BYTE 74 -> Byte
                payload.Input2_ChargeNormalMode = MsgConverter.ToBit(buffer, 74, BitPosition.One);

                // BYTE 74 -> Byte
                payload.Input3_BattContactor = MsgConverter.ToBit(buffer, 74, BitPosition.Two);

                // BYTE 74 -> Byte
                payload.Input4_LoadContactor = MsgConverter.ToBit(buffer, 74, BitPosition.Three);

                // BYTE 74 -> Byte
                payload.Input5_SigIn = MsgConverter.ToBit(buffer, 74, BitPosition.Four) == true ? (ushort)1 : (ushort)0;

                // BYTE 74 -> Byte
                payload.Input6 = MsgConverter.ToBit(buffer, 74, BitPosition.Five);

                // BYTE 74 -> Byte
                payload.OutputPwm1 = MsgConverter.ToBit(buffer, 74, BitPosition.Six) == true ? (ushort)1 : (ushort)0;

                // BYTE 74 -> Byte
                payload.OutputPwm2 = MsgConverter.ToBit(buffer, 74, BitPosition.Seven) == true ? (ushort)1 : (ushort)0;

            }
            else
                throw new ArgumentOutOfRangeException();
            // The cast only narrows the static type; the caller receives the same object that was
            // filled above.
            return (IEventLogDischargeSchema)payload;
        }

        /// <summary>
        /// Copies an already decoded record into eight live schemas of the cache. Each schema is
        /// locked separately and only for its own block, so there is no single moment when all of
        /// them reflect this record together. A reader locking one schema can see it updated while
        /// another still holds older values. Unlike Parse, this method raises no notification and
        /// does not touch RecentLogDischarge.
        /// </summary>
        public static void Mapper(IEventLogDischargeSchema source, IDataCache data, DateTime rxTime)
        {
            // Object content Basic Device data and common Contol Setpoints.

            // This can be done under the control of the reciever thread.
            SystemStatusSchema live1 = data.SystemStatus;
            // SystemStatus is locked twice in this method: here for DeviceTime, and again further
            // down for the supply and ambient values. Another thread can run between the two
            // updates.
            lock (live1.thisLock)
            {
                // DeviceTime is the device clock decoded from the packet; this first block stamps
                // no receive time on SystemStatus.
                live1.DeviceTime = source.DeviceTime;
            }

            // LiveCellStats receives every cell, bypass and session statistic, with the *_ID bytes
            // passed through exactly as decoded.
            CellStatsSchema live2 = data.LiveCellStats;
            lock (live2.thisLock)
            {
                live2.MinCellVolt = source.MinCellVolt;
                live2.MaxCellVolt = source.MaxCellVolt;
                live2.MinCellVolt_ID = source.MinCellVolt_ID;
                live2.MaxCellVolt_ID = source.MaxCellVolt_ID;

                live2.MinCellTemp = source.MinCellTemp;
                live2.MaxCellTemp = source.MaxCellTemp;
                live2.MinCellTemp_ID = source.MinCellTemp_ID;
                live2.MaxCellTemp_ID = source.MaxCellTemp_ID;

                live2.MinBypassAmp = source.MinBypassAmp;
                live2.MaxBypassAmp = source.MaxBypassAmp;
                live2.MinBypassPWM_ID = source.MinBypassPWM_ID;
                live2.MaxBypassPWM_ID = source.MaxBypassPWM_ID;

                live2.MinBypassTemp = source.MinBypassTemp;
                live2.MaxBypassTemp = source.MaxBypassTemp;
                live2.MinBypassTemp_ID = source.MinBypassTemp_ID;
                live2.MaxBypassTemp_ID = source.MaxBypassTemp_ID;

                live2.AvgCellVolt = source.AvgCellVolt;
                live2.AvgCellTemp = source.AvgCellTemp;
                live2.NumOfCellsInBypass = source.NumOfCellsInBypass;
                live2.NumOfCellsActive = source.NumOfCellsActive;
                live2.NumOfCells = source.NumOfCells;

                live2.MinBypassSession = source.MinBypassSession;
                live2.MaxBypassSession = source.MaxBypassSession;
                live2.MinBypassSession_ID = source.MinBypassSession_ID;
                live2.MaxBypassSession_ID = source.MaxBypassSession_ID;
                // Cell statistics are stamped on CollectRxTime, the shunt block uses
                // CollectRxTime1 and the remaining blocks use CollectRxMisc, so each schema
                // records receipt in its own field.
                live2.CollectRxTime = rxTime;
            }

            ShuntStatusSchema live3 = data.ShuntStatus;
            lock (live3.thisLock)
            {
                live3.Volt = source.Shunt_Volt;
                // Shunt_Amp was already divided by 1000 in ParseBuffer, so it is copied here
                // without further scaling.
                live3.Amp = source.Shunt_Amp;
                live3.SoC = source.Shunt_SocHiRes;
                live3.CollectRxTime1 = rxTime;
            }

            ControlRemoteStatusSchema live4 = data.ControlRemoteStatus;
            lock (live4.thisLock)
            {
                // The targets are the raw UInt16 values from the packet. The Dischg_ source fields
                // land in the Discharge_ fields of the same schema.
                live4.Charge_TargetVolt = source.Charge_TargetVolt;
                live4.Charge_TargetAmp = source.Charge_TargetAmp;
                live4.Discharge_TargetVolt = source.Dischg_TargetVolt;
                live4.Discharge_TargetAmp = source.Dischg_TargetAmp;
                live4.CollectRxMisc = rxTime;
            }

            // This second SystemStatus update is the one that sets CollectRxMisc, which the
            // DeviceTime block above leaves alone.
            lock (live1.thisLock)
            {
                live1.SupplyVolt = source.SupplyVolt;
                live1.AmbientTemp = source.AmbientTemp;
                live1.CollectRxMisc = rxTime;
            }

            // Control etc... Misc RX (not always on)

            ControlDischargeStatusSchema live6 = data.ControlDischargeStatus;
            // Only the discharge-side flags go here. The charge-side IsOnState and IsLimPower come
            // from the separate Charge_ fields and are written to ControlChargeStatus below.
            lock (live6.thisLock)
            {
                live6.AltPowerRateState = source.AltPowerRateState;
                live6.PowerRateState = source.PowerRateState;
                live6.PowerRateCalc = source.PowerRateCalc;
                live6.IsOnState = source.IsOnState;
                live6.IsLimPower = source.IsLimPower;
                live6.IsTransition = source.IsTransition;
                live6.hasCellVoltLo = source.hasCellVoltLo;
                live6.hasCellVoltPause = source.hasCellVoltPause;
                live6.hasCellVoltLimPower = source.hasCellVoltLimPower;
                live6.hasCellTempLo = source.hasCellTempLo;
                live6.hasCellTempHi = source.hasCellTempHi;
                live6.hasAmbientTempLo = source.hasAmbientTempLo;
                live6.hasAmbientTempHi = source.hasAmbientTempHi;
                live6.hasSupplyVoltLo = source.hasSupplyVoltLo;
                live6.hasSupplyVoltPause = source.hasSupplyVoltPause;
                live6.hasShuntVoltLo = source.hasShuntVoltLo;
                live6.hasShuntVoltPause = source.hasShuntVoltPause;
                live6.hasShuntVoltLimPower = source.hasShuntVoltLimPower;
                live6.hasShuntSocLo = source.hasShuntSocLo;
                live6.hasShuntSocPause = source.hasShuntSocPause;
                live6.CollectRxMisc = rxTime;
            }

            ControlCriticalStatusSchema live7 = data.ControlCriticalStatus;
            lock (live7.thisLock)
            {
                // IsBattOkState is the only packet field routed to the critical-status schema.
                live7.IsBattOkState = source.IsBattOkState;
                live7.CollectRxMisc = rxTime;
            }

            ControlChargeStatusSchema live8 = data.ControlChargeStatus;
            lock (live8.thisLock)
            {
                live8.IsOnState = source.Charge_IsOnState;
                live8.IsLimPower = source.Charge_IsLimPower;
                live8.CollectRxMisc = rxTime;
            }

            ExpansionStatusSchema live9 = data.ExpansionStatus;
            lock (live9.thisLock)
            {
                // Expansion outputs and inputs are copied as decoded. Input5_SigIn, OutputPwm1 and
                // OutputPwm2 carry ushort 1 or 0 rather than bool.
                live9.OutputFet5 = source.OutputFet5;
                live9.OutputFet6 = source.OutputFet6;
                live9.OutputFet7 = source.OutputFet7;
                live9.OutputFet8 = source.OutputFet8;
                live9.OutputRelay1 = source.OutputRelay1;
                live9.OutputRelay2 = source.OutputRelay2;
                live9.OutputRelay3 = source.OutputRelay3;
                live9.OutputRelay4 = source.OutputRelay4;
                live9.Input1_RunIdleMode = source.Input1_RunIdleMode;
                live9.Input2_ChargeNormalMode = source.Input2_ChargeNormalMode;
                live9.Input3_BattContactor = source.Input3_BattContactor;
                live9.Input4_LoadContactor = source.Input4_LoadContactor;
                live9.Input5_SigIn = source.Input5_SigIn;
                live9.Input6 = source.Input6;
                live9.OutputPwm1 = source.OutputPwm1;
                live9.OutputPwm2 = source.OutputPwm2;
                live9.CollectRxMisc = rxTime;
            }

        }

    }
}
