/*
 * Decodes one 41-byte received status message and writes its flags and values into the shared
 * IDataCache. The two-argument Parse stamps the current local time and hands off to the
 * three-argument Parse. That overload checks the buffer, then fills eight status groups in a fixed
 * order, each under its own thisLock and each stamped with the receive time. Most fields are
 * single bits read by MsgConverter.ToBit at a fixed byte offset; a few are whole bytes cast to
 * PlcPowerRates, two are 16-bit values from BitConverter, and one is a raw byte. Any exception
 * raised while writing the groups is rethrown wrapped in an ArgumentException.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// Holds no instance state: both Parse overloads are static and write only into the IDataCache
    /// they are given.
    /// </summary>
    public class MsgControlLogicStatus
    {
        //
        //Datalength 41 of bytes.
        //
        internal const MsgTypes MsgType = MsgTypes.ControlLogicStatusInfo;
        /// <summary>
        /// The exact byte count Parse accepts. Every offset read below, up to index 40 for
        /// DiffLogicTicks, lies inside a buffer of this length, so changing it means re-checking
        /// every offset.
        /// </summary>
        internal const int MsgLength = 41;

        /// <summary>
        /// Timestamps the message with the local clock at the moment of parsing. Callers that know
        /// when the bytes actually arrived should use the three-argument overload, so queueing
        /// delay does not shift the stored receive times.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            // DateTime.Now is local time. Every group written by this call gets this one value,
            // not a separate reading per group.
            DateTime now = DateTime.Now;
            Parse(buffer, data, now);
        }

        /// <summary>
        /// Validates the buffer, then copies fields group by group into data. A reader that takes
        /// one group's lock sees that group complete. It may still see an earlier group already
        /// updated while a later group holds values from the previous message.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            // A null buffer is rejected before the length check. A null data is not checked here;
            // it raises a NullReferenceException inside the try, which is rethrown as an
            // ArgumentException.
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Only the exact length passes: a 40- or 42-byte buffer goes to the else branch and
            // nothing in data changes. Because the length is fixed, none of the indexing below can
            // run past the end.
            if(buffer.Length == MsgLength)
            {
                // If any step below throws, the groups already written keep their new values and
                // rxTime stamps, and later groups are left untouched. Nothing is rolled back.
                try
                {
                    // Byte 8 supplies eight flags, bits Zero to Seven, one field each. Byte 9 uses
                    // bits Zero to Six, and byte 10 uses bits Zero, One, Six and Seven.
                    lock (data.ControlCriticalStatus.thisLock)
                    {
                        data.ControlCriticalStatus.IsBattOkState = MsgConverter.ToBit(buffer, 8, Data.Types.Enums.BitPosition.Zero);
                        data.ControlCriticalStatus.IsBattOkCalc = MsgConverter.ToBit(buffer, 8, Data.Types.Enums.BitPosition.One);
                        data.ControlCriticalStatus.IsTransition = MsgConverter.ToBit(buffer, 8, Data.Types.Enums.BitPosition.Two);
                        data.ControlCriticalStatus.hasCellsOverdue = MsgConverter.ToBit(buffer, 8, Data.Types.Enums.BitPosition.Three);
                        data.ControlCriticalStatus.hasCellsInVoltLo = MsgConverter.ToBit(buffer, 8, Data.Types.Enums.BitPosition.Four);
                        data.ControlCriticalStatus.hasCellsInVoltHi = MsgConverter.ToBit(buffer, 8, Data.Types.Enums.BitPosition.Five);
                        data.ControlCriticalStatus.hasCellsInTempLo = MsgConverter.ToBit(buffer, 8, Data.Types.Enums.BitPosition.Six);
                        data.ControlCriticalStatus.hasCellsInTempHi = MsgConverter.ToBit(buffer, 8, Data.Types.Enums.BitPosition.Seven);
                        
                        data.ControlCriticalStatus.hasSupplyVoltLo = MsgConverter.ToBit(buffer, 9, Data.Types.Enums.BitPosition.Zero);
                        data.ControlCriticalStatus.hasSupplyVoltHi = MsgConverter.ToBit(buffer, 9, Data.Types.Enums.BitPosition.One);
                        data.ControlCriticalStatus.hasAmbientTempLo = MsgConverter.ToBit(buffer, 9, Data.Types.Enums.BitPosition.Two);
                        data.ControlCriticalStatus.hasAmbientTempHi = MsgConverter.ToBit(buffer, 9, Data.Types.Enums.BitPosition.Three);
                        data.ControlCriticalStatus.hasShuntLoVolt = MsgConverter.ToBit(buffer, 9, Data.Types.Enums.BitPosition.Four);
                        data.ControlCriticalStatus.hasShuntHiVolt = MsgConverter.ToBit(buffer, 9, Data.Types.Enums.BitPosition.Five);
                        data.ControlCriticalStatus.hasShuntLoIdleVolt = MsgConverter.ToBit(buffer, 9, Data.Types.Enums.BitPosition.Six);
                        
                        data.ControlCriticalStatus.hasShuntPeakCharge = MsgConverter.ToBit(buffer, 10, Data.Types.Enums.BitPosition.Zero);
                        data.ControlCriticalStatus.hasShuntPeakDischg = MsgConverter.ToBit(buffer, 10, Data.Types.Enums.BitPosition.One);
                        data.ControlCriticalStatus.IsCriticalRecovery = MsgConverter.ToBit(buffer, 10, Data.Types.Enums.BitPosition.Six);
                        data.ControlCriticalStatus.IsCriticalPrecharge = MsgConverter.ToBit(buffer, 10, Data.Types.Enums.BitPosition.Seven);

                        // The stamp is written inside the same lock as the flags, so a reader
                        // holding the lock never sees a new time paired with old flags.
                        data.ControlCriticalStatus.CollectRxTime = rxTime;
                    }
                    
                    // Fields come from bits Zero to Six of byte 14 and bits Zero to Six of byte
                    // 15. Both bytes follow the same order, so the field read from bit N of byte
                    // 14 pairs with the one read from bit N of byte 15.
                    lock (data.ControlThermalStatus.thisLock)
                    {
                        data.ControlThermalStatus.IsOnStateHeat = MsgConverter.ToBit(buffer, 14, Data.Types.Enums.BitPosition.Zero);
                        data.ControlThermalStatus.IsOnCalcHeat = MsgConverter.ToBit(buffer, 14, Data.Types.Enums.BitPosition.One);
                        data.ControlThermalStatus.IsTransitionHeat = MsgConverter.ToBit(buffer, 14, Data.Types.Enums.BitPosition.Two);
                        data.ControlThermalStatus.hasAmbientTempLo = MsgConverter.ToBit(buffer, 14, Data.Types.Enums.BitPosition.Three);
                        data.ControlThermalStatus.hasCellsInTempLo = MsgConverter.ToBit(buffer, 14, Data.Types.Enums.BitPosition.Four);
                        data.ControlThermalStatus.hasAmbientTriggeredHeat = MsgConverter.ToBit(buffer, 14, Data.Types.Enums.BitPosition.Five);
                        data.ControlThermalStatus.hasCellTempTriggeredHeat = MsgConverter.ToBit(buffer, 14, Data.Types.Enums.BitPosition.Six);
                        data.ControlThermalStatus.IsOnStateCool = MsgConverter.ToBit(buffer, 15, Data.Types.Enums.BitPosition.Zero);
                        data.ControlThermalStatus.IsOnCalcCool = MsgConverter.ToBit(buffer, 15, Data.Types.Enums.BitPosition.One);
                        data.ControlThermalStatus.IsTransitionCool = MsgConverter.ToBit(buffer, 15, Data.Types.Enums.BitPosition.Two);
                        data.ControlThermalStatus.hasAmbientTempHi = MsgConverter.ToBit(buffer, 15, Data.Types.Enums.BitPosition.Three);
                        data.ControlThermalStatus.hasCellsInTempHi = MsgConverter.ToBit(buffer, 15, Data.Types.Enums.BitPosition.Four);
                        data.ControlThermalStatus.hasAmbientTriggeredCool = MsgConverter.ToBit(buffer, 15, Data.Types.Enums.BitPosition.Five);
                        data.ControlThermalStatus.hasCellTempTriggeredCool = MsgConverter.ToBit(buffer, 15, Data.Types.Enums.BitPosition.Six);

                        data.ControlThermalStatus.CollectRxTime = rxTime;
                    }
                    
                    lock (data.ControlChargeStatus.thisLock)
                    {
                        // Whole bytes are cast straight to PlcPowerRates with no range check. A
                        // byte that matches no defined member is still stored as the bare number;
                        // for example, byte 17 = 200 stores (PlcPowerRates)200. Consumers should
                        // not assume a named value.
                        data.ControlChargeStatus.PowerRateState = (PlcPowerRates)buffer[16];
                        data.ControlChargeStatus.PowerRateCalc = (PlcPowerRates)buffer[17];
                        data.ControlChargeStatus.IsOnState = MsgConverter.ToBit(buffer, 18, Data.Types.Enums.BitPosition.Zero);
                        data.ControlChargeStatus.IsLimPower = MsgConverter.ToBit(buffer, 18, Data.Types.Enums.BitPosition.One);
                        data.ControlChargeStatus.IsTransition = MsgConverter.ToBit(buffer, 18, Data.Types.Enums.BitPosition.Two);
                        data.ControlChargeStatus.hasCellVoltHi = MsgConverter.ToBit(buffer, 18, Data.Types.Enums.BitPosition.Three);
                        data.ControlChargeStatus.hasCellVoltPause = MsgConverter.ToBit(buffer, 18, Data.Types.Enums.BitPosition.Four);
                        data.ControlChargeStatus.hasCellVoltLimPower = MsgConverter.ToBit(buffer, 18, Data.Types.Enums.BitPosition.Five);
                        data.ControlChargeStatus.hasCellTempLo = MsgConverter.ToBit(buffer, 18, Data.Types.Enums.BitPosition.Six);
                        data.ControlChargeStatus.hasCellTempHi = MsgConverter.ToBit(buffer, 18, Data.Types.Enums.BitPosition.Seven);

                        data.ControlChargeStatus.hasAmbientTempLo = MsgConverter.ToBit(buffer, 19, Data.Types.Enums.BitPosition.Zero);
                        data.ControlChargeStatus.hasAmbientTempHi = MsgConverter.ToBit(buffer, 19, Data.Types.Enums.BitPosition.One);
                        data.ControlChargeStatus.hasSupplyVoltHi = MsgConverter.ToBit(buffer, 19, Data.Types.Enums.BitPosition.Two);
                        data.ControlChargeStatus.hasSupplyVoltPause = MsgConverter.ToBit(buffer, 19, Data.Types.Enums.BitPosition.Three);
                        data.ControlChargeStatus.hasShuntVoltHi = MsgConverter.ToBit(buffer, 19, Data.Types.Enums.BitPosition.Four);
                        data.ControlChargeStatus.hasShuntVoltPause = MsgConverter.ToBit(buffer, 19, Data.Types.Enums.BitPosition.Five);
                        data.ControlChargeStatus.hasShuntVoltLimPower = MsgConverter.ToBit(buffer, 19, Data.Types.Enums.BitPosition.Six);
                        data.ControlChargeStatus.hasFluidFlowActive = MsgConverter.ToBit(buffer, 19, Data.Types.Enums.BitPosition.Seven);

                        data.ControlChargeStatus.hasShuntSocHi = MsgConverter.ToBit(buffer, 20, Data.Types.Enums.BitPosition.Zero);
                        data.ControlChargeStatus.hasShuntSocPause = MsgConverter.ToBit(buffer, 20, Data.Types.Enums.BitPosition.One);
                        data.ControlChargeStatus.hasCellsAboveInitalBypass = MsgConverter.ToBit(buffer, 20, Data.Types.Enums.BitPosition.Two);
                        data.ControlChargeStatus.hasCellsAboveFinalBypass = MsgConverter.ToBit(buffer, 20, Data.Types.Enums.BitPosition.Three);
                        data.ControlChargeStatus.hasCellsInBypass = MsgConverter.ToBit(buffer, 20, Data.Types.Enums.BitPosition.Four);
                        data.ControlChargeStatus.hasBypassComplete = MsgConverter.ToBit(buffer, 20, Data.Types.Enums.BitPosition.Five);
                        data.ControlChargeStatus.hasBypassTempRelief = MsgConverter.ToBit(buffer, 20, Data.Types.Enums.BitPosition.Six);
                        data.ControlChargeStatus.hasBypassSessionLo = MsgConverter.ToBit(buffer, 20, Data.Types.Enums.BitPosition.Seven);

                        // Byte 21 is a third whole-byte rate, read the same unchecked way as bytes
                        // 16 and 17.
                        data.ControlChargeStatus.AltPowerRateState = (PlcPowerRates)buffer[21];

                        data.ControlChargeStatus.CollectRxTime = rxTime;
                    }

                    // Only bit Zero of byte 22 feeds this group.
                    lock (data.CellGroupStatus.thisLock)
                    {
                        data.CellGroupStatus.TxBypassExtra = MsgConverter.ToBit(buffer, 22, Data.Types.Enums.BitPosition.Zero);

                        // This group is stamped in CollectRxMisc, and its CollectRxTime is left as
                        // it was. Code judging the freshness of TxBypassExtra has to read
                        // CollectRxMisc.
                        data.CellGroupStatus.CollectRxMisc = rxTime;
                    }
                    
                    // The layout sits 8 bytes after the charge group's. The rates are at 24 and 25
                    // versus 16 and 17, the first flag byte is 26 versus 18, and the alternate
                    // rate is at 29 versus 21. Byte 27 uses bits Zero to Six and byte 28 uses bits
                    // Zero and One.
                    lock (data.ControlDischargeStatus.thisLock)
                    {
                        data.ControlDischargeStatus.PowerRateState = (PlcPowerRates)buffer[24];
                        data.ControlDischargeStatus.PowerRateCalc = (PlcPowerRates)buffer[25];
                        data.ControlDischargeStatus.IsOnState = MsgConverter.ToBit(buffer, 26, Data.Types.Enums.BitPosition.Zero);
                        data.ControlDischargeStatus.IsLimPower = MsgConverter.ToBit(buffer, 26, Data.Types.Enums.BitPosition.One);
                        data.ControlDischargeStatus.IsTransition = MsgConverter.ToBit(buffer, 26, Data.Types.Enums.BitPosition.Two);
                        data.ControlDischargeStatus.hasCellVoltLo = MsgConverter.ToBit(buffer, 26, Data.Types.Enums.BitPosition.Three);
                        data.ControlDischargeStatus.hasCellVoltPause = MsgConverter.ToBit(buffer, 26, Data.Types.Enums.BitPosition.Four);
                        data.ControlDischargeStatus.hasCellVoltLimPower = MsgConverter.ToBit(buffer, 26, Data.Types.Enums.BitPosition.Five);
                        data.ControlDischargeStatus.hasCellTempLo = MsgConverter.ToBit(buffer, 26, Data.Types.Enums.BitPosition.Six);
                        data.ControlDischargeStatus.hasCellTempHi = MsgConverter.ToBit(buffer, 26, Data.Types.Enums.BitPosition.Seven);

                        data.ControlDischargeStatus.hasAmbientTempLo = MsgConverter.ToBit(buffer, 27, Data.Types.Enums.BitPosition.Zero);
                        data.ControlDischargeStatus.hasAmbientTempHi = MsgConverter.ToBit(buffer, 27, Data.Types.Enums.BitPosition.One);
                        data.ControlDischargeStatus.hasSupplyVoltLo = MsgConverter.ToBit(buffer, 27, Data.Types.Enums.BitPosition.Two);
                        data.ControlDischargeStatus.hasSupplyVoltPause = MsgConverter.ToBit(buffer, 27, Data.Types.Enums.BitPosition.Three);
                        data.ControlDischargeStatus.hasShuntVoltLo = MsgConverter.ToBit(buffer, 27, Data.Types.Enums.BitPosition.Four);
                        data.ControlDischargeStatus.hasShuntVoltPause = MsgConverter.ToBit(buffer, 27, Data.Types.Enums.BitPosition.Five);
                        data.ControlDischargeStatus.hasShuntVoltLimPower = MsgConverter.ToBit(buffer, 27, Data.Types.Enums.BitPosition.Six);
                        data.ControlDischargeStatus.hasShuntSocLo = MsgConverter.ToBit(buffer, 28, Data.Types.Enums.BitPosition.Zero);
                        data.ControlDischargeStatus.hasShuntSocPause = MsgConverter.ToBit(buffer, 28, Data.Types.Enums.BitPosition.One);
                        data.ControlDischargeStatus.AltPowerRateState = (PlcPowerRates)buffer[29];

                        data.ControlDischargeStatus.CollectRxTime = rxTime;
                    }
                    
                    // Four numbered sets of three flags each. Sets 1 and 2 share byte 30, at bits
                    // Zero to Two and Three to Five. Sets 3 and 4 share byte 31 at the same
                    // positions.
                    lock (data.ControlSocLimitStatus.thisLock)
                    {
                        data.ControlSocLimitStatus.IsOnState1 = MsgConverter.ToBit(buffer, 30, Data.Types.Enums.BitPosition.Zero);
                        data.ControlSocLimitStatus.hasLoTriggered1 = MsgConverter.ToBit(buffer, 30, Data.Types.Enums.BitPosition.One);
                        data.ControlSocLimitStatus.hasHiTriggered1 = MsgConverter.ToBit(buffer, 30, Data.Types.Enums.BitPosition.Two);
                        data.ControlSocLimitStatus.IsOnState2 = MsgConverter.ToBit(buffer, 30, Data.Types.Enums.BitPosition.Three);
                        data.ControlSocLimitStatus.hasLoTriggered2 = MsgConverter.ToBit(buffer, 30, Data.Types.Enums.BitPosition.Four);
                        data.ControlSocLimitStatus.hasHiTriggered2 = MsgConverter.ToBit(buffer, 30, Data.Types.Enums.BitPosition.Five);
                        data.ControlSocLimitStatus.IsOnState3 = MsgConverter.ToBit(buffer, 31, Data.Types.Enums.BitPosition.Zero);
                        data.ControlSocLimitStatus.hasLoTriggered3 = MsgConverter.ToBit(buffer, 31, Data.Types.Enums.BitPosition.One);
                        data.ControlSocLimitStatus.hasHiTriggered3 = MsgConverter.ToBit(buffer, 31, Data.Types.Enums.BitPosition.Two);
                        data.ControlSocLimitStatus.IsOnState4 = MsgConverter.ToBit(buffer, 31, Data.Types.Enums.BitPosition.Three);
                        data.ControlSocLimitStatus.hasLoTriggered4 = MsgConverter.ToBit(buffer, 31, Data.Types.Enums.BitPosition.Four);
                        data.ControlSocLimitStatus.hasHiTriggered4 = MsgConverter.ToBit(buffer, 31, Data.Types.Enums.BitPosition.Five);

                        data.ControlSocLimitStatus.CollectRxTime = rxTime;
                    }

                    lock (data.ExpansionStatus.thisLock)
                    {
                        // Byte 32 is used in full, bits Zero to Seven, one output field per bit.
                        data.ExpansionStatus.OutputFet5 = MsgConverter.ToBit(buffer, 32, Data.Types.Enums.BitPosition.Zero);
                        data.ExpansionStatus.OutputFet6 = MsgConverter.ToBit(buffer, 32, Data.Types.Enums.BitPosition.One);
                        data.ExpansionStatus.OutputFet7 = MsgConverter.ToBit(buffer, 32, Data.Types.Enums.BitPosition.Two);
                        data.ExpansionStatus.OutputFet8 = MsgConverter.ToBit(buffer, 32, Data.Types.Enums.BitPosition.Three);
                        data.ExpansionStatus.OutputRelay1 = MsgConverter.ToBit(buffer, 32, Data.Types.Enums.BitPosition.Four);
                        data.ExpansionStatus.OutputRelay2 = MsgConverter.ToBit(buffer, 32, Data.Types.Enums.BitPosition.Five);
                        data.ExpansionStatus.OutputRelay3 = MsgConverter.ToBit(buffer, 32, Data.Types.Enums.BitPosition.Six);
                        data.ExpansionStatus.OutputRelay4 = MsgConverter.ToBit(buffer, 32, Data.Types.Enums.BitPosition.Seven);

                        data.ExpansionStatus.Input1_RunIdleMode = MsgConverter.ToBit(buffer, 33, Data.Types.Enums.BitPosition.Zero);
                        data.ExpansionStatus.Input2_ChargeNormalMode = MsgConverter.ToBit(buffer, 33, Data.Types.Enums.BitPosition.One);
                        data.ExpansionStatus.Input3_BattContactor = MsgConverter.ToBit(buffer, 33, Data.Types.Enums.BitPosition.Two);
                        data.ExpansionStatus.Input4_LoadContactor = MsgConverter.ToBit(buffer, 33, Data.Types.Enums.BitPosition.Three);
                        // Input5_SigIn, OutputPwm1 and OutputPwm2 are ushort fields filled from
                        // single bits. A set bit stores 1 and a clear bit stores 0, so this
                        // message never puts any other value there.
                        data.ExpansionStatus.Input5_SigIn = (ushort)(MsgConverter.ToBit(buffer, 33, Data.Types.Enums.BitPosition.Four) == true ? 1u : 0u);
                        data.ExpansionStatus.Input6 = MsgConverter.ToBit(buffer, 33, Data.Types.Enums.BitPosition.Five);
                        data.ExpansionStatus.OutputPwm1 = (ushort)(MsgConverter.ToBit(buffer, 33, Data.Types.Enums.BitPosition.Six) == true ? 1u : 0u);
                        data.ExpansionStatus.OutputPwm2 = (ushort)(MsgConverter.ToBit(buffer, 33, Data.Types.Enums.BitPosition.Seven) == true ? 1u : 0u);

                        // BitConverter reads two bytes in the host's byte order. On a
                        // little-endian machine, bytes 36 = 0x10 and 37 = 0x27 give 0x2710, which
                        // is 10000. InputAIN2 takes bytes 38 and 39 the same way.
                        data.ExpansionStatus.InputAIN1 = BitConverter.ToUInt16(buffer, 36);
                        data.ExpansionStatus.InputAIN2 = BitConverter.ToUInt16(buffer, 38);

                        data.ExpansionStatus.CollectRxTime = rxTime;
                    }
                    
                    lock (data.SystemStatus.thisLock)
                    {
                        // Byte 40, the last in the buffer, is copied as a plain number with no
                        // scaling.
                        data.SystemStatus.DiffLogicTicks = buffer[40];

                        // Like CellGroupStatus, this group records the time in CollectRxMisc
                        // rather than CollectRxTime.
                        data.SystemStatus.CollectRxMisc = rxTime;
                    }
                }
                catch(Exception ex)
                {
                    // The wrapper's message is just the class name, with the original exception as
                    // InnerException. The real cause, such as a null group inside data or a
                    // failing ToBit call, is found there.
                    throw new ArgumentException(typeof(MsgControlLogicStatus).Name, ex);
                }
            }
            else
            {
                // Thrown outside the try, so a wrong length reaches the caller as
                // ArgumentOutOfRangeException rather than the ArgumentException wrapper, and no
                // group has been touched.
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
