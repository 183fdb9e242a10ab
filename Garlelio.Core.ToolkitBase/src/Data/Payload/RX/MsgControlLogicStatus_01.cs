/*
 * Decodes a fixed 78-byte control logic status message into four shared cache schemas: critical,
 * charge, discharge and thermal status. Fields are read at fixed offsets starting at byte 8. Each
 * schema is updated under its own thisLock in turn, so a concurrent reader may see one schema
 * already refreshed while the next still holds older values. All four receive the same timestamp,
 * taken once before any lock. Any failure during decoding surfaces as an ArgumentException naming
 * this class.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>   MsgControlLogicStatus_01 class. </summary>
    public class MsgControlLogicStatus_01
    {
        internal const MsgTypes MsgType = MsgTypes.ControlLogicStatusInfo_01;
        /// <summary>   Parses. </summary>
        /// <exception cref="ArgumentNullException">        Thrown when one or more required arguments are
        ///                                                 null. </exception>
        /// <exception cref="ArgumentOutOfRangeException">  Thrown when one or more arguments are outside
        ///                                                 the required range. </exception>
        /// <param name="buffer">   The buffer. </param>
        /// <param name="data">     The data. </param>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            // Checked before the length test, so a null buffer gives ArgumentNullException rather
            // than a NullReferenceException. The data argument is not checked here; a null data
            // fails inside the try below and is rethrown as ArgumentException.
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            // Only an exact length of 78 is accepted. The highest offset read is 77, so every
            // index below is in range. Any other length, including the 79 bytes of the second
            // version, throws ArgumentOutOfRangeException.
            if (buffer.Length == 78)
            {
                try
                {
                    // Captured once so that all four schemas get an identical CollectRxTime.
                    // DateTime.Now is local time, not UTC.
                    DateTime rxTime = DateTime.Now;
                    ControlCriticalStatusSchema critical = data.ControlCriticalStatus;
                    // Fields are assigned while holding this schema's own lock, so readers that
                    // take the same lock never see a half-updated critical block.
                    lock (critical.thisLock)
                    {
                        // ToBoolean returns true for any nonzero byte, so 0x01 and 0xFF both read
                        // as true. Each flag takes one full byte; the critical flags fill offsets
                        // 8 through 24.
                        critical.IsBattOkState = BitConverter.ToBoolean(buffer, 8);
                        critical.IsBattOkCalc = BitConverter.ToBoolean(buffer, 9);
                        critical.IsTransition = BitConverter.ToBoolean(buffer, 10);

                        critical.hasCellsOverdue = BitConverter.ToBoolean(buffer, 11);
                        critical.hasCellsInVoltLo = BitConverter.ToBoolean(buffer, 12);
                        critical.hasCellsInVoltHi = BitConverter.ToBoolean(buffer, 13);
                        critical.hasCellsInTempLo = BitConverter.ToBoolean(buffer, 14);
                        critical.hasCellsInTempHi = BitConverter.ToBoolean(buffer, 15);

                        critical.hasSupplyVoltLo = BitConverter.ToBoolean(buffer, 16);
                        critical.hasSupplyVoltHi = BitConverter.ToBoolean(buffer, 17);

                        critical.hasAmbientTempLo = BitConverter.ToBoolean(buffer, 18);
                        critical.hasAmbientTempHi = BitConverter.ToBoolean(buffer, 19);

                        critical.hasShuntLoVolt = BitConverter.ToBoolean(buffer, 20);
                        critical.hasShuntHiVolt = BitConverter.ToBoolean(buffer, 21);
                        critical.hasShuntLoIdleVolt = BitConverter.ToBoolean(buffer, 22);
                        critical.hasShuntPeakCharge = BitConverter.ToBoolean(buffer, 23);
                        critical.hasShuntPeakDischg = BitConverter.ToBoolean(buffer, 24);

                        // Written last inside the lock, so the timestamp moves only after every
                        // critical field from this message is in place.
                        critical.CollectRxTime = rxTime;
                    }

                    // The charge block continues directly after the critical block's last byte
                    // (24) and occupies offsets 25 through 48.
                    ControlChargeStatusSchema charge = data.ControlChargeStatus;
                    lock (charge.thisLock)
                    {
                        charge.IsOnState = BitConverter.ToBoolean(buffer, 25);
                        charge.IsLimPower = BitConverter.ToBoolean(buffer, 26);
                        charge.IsTransition = BitConverter.ToBoolean(buffer, 27);

                        // The byte is cast to the enum without validation, so a value with no
                        // defined PlcPowerRates member is stored as-is. For example, byte 0x07
                        // becomes (PlcPowerRates)7 whether or not 7 is named.
                        charge.PowerRateState = (PlcPowerRates)buffer[28];
                        charge.PowerRateCalc = (PlcPowerRates)buffer[29];

                        charge.hasCellVoltHi = BitConverter.ToBoolean(buffer, 30);
                        charge.hasCellVoltPause = BitConverter.ToBoolean(buffer, 31);
                        charge.hasCellVoltLimPower = BitConverter.ToBoolean(buffer, 32);
                        charge.hasCellTempLo = BitConverter.ToBoolean(buffer, 33);
                        charge.hasCellTempHi = BitConverter.ToBoolean(buffer, 34);

                        charge.hasAmbientTempLo = BitConverter.ToBoolean(buffer, 35);
                        charge.hasAmbientTempHi = BitConverter.ToBoolean(buffer, 36);

                        charge.hasSupplyVoltHi = BitConverter.ToBoolean(buffer, 37);
                        charge.hasSupplyVoltPause = BitConverter.ToBoolean(buffer, 38);

                        charge.hasShuntVoltHi = BitConverter.ToBoolean(buffer, 39);
                        charge.hasShuntVoltPause = BitConverter.ToBoolean(buffer, 40);
                        charge.hasShuntVoltLimPower = BitConverter.ToBoolean(buffer, 41);
                        charge.hasShuntSocHi = BitConverter.ToBoolean(buffer, 42);
                        charge.hasShuntSocPause = BitConverter.ToBoolean(buffer, 43);

                        charge.hasCellsAboveInitalBypass = BitConverter.ToBoolean(buffer, 44);
                        charge.hasCellsAboveFinalBypass = BitConverter.ToBoolean(buffer, 45);
                        charge.hasCellsInBypass = BitConverter.ToBoolean(buffer, 46);
                        charge.hasBypassComplete = BitConverter.ToBoolean(buffer, 47);
                        charge.hasBypassTempRelief = BitConverter.ToBoolean(buffer, 48);

                        charge.CollectRxTime = rxTime;
                    }

                    // The discharge block (offsets 49 through 67) mirrors the charge layout: three
                    // state flags, two power-rate bytes, then limit flags. It uses low-side flags
                    // where the charge block has high-side ones, and it has no bypass flags.
                    ControlDischargeStatusSchema discharge = data.ControlDischargeStatus;
                    lock (discharge.thisLock)
                    {
                        // Msg byte index 49

                        discharge.IsOnState = BitConverter.ToBoolean(buffer, 49);
                        discharge.IsLimPower = BitConverter.ToBoolean(buffer, 50);
                        discharge.IsTransition = BitConverter.ToBoolean(buffer, 51);

                        // Same unchecked enum cast as in the charge block.
                        discharge.PowerRateState = (PlcPowerRates)buffer[52];
                        discharge.PowerRateCalc = (PlcPowerRates)buffer[53];

                        discharge.hasCellVoltLo = BitConverter.ToBoolean(buffer, 54);
                        discharge.hasCellVoltPause = BitConverter.ToBoolean(buffer, 55);
                        discharge.hasCellVoltLimPower = BitConverter.ToBoolean(buffer, 56);
                        discharge.hasCellTempLo = BitConverter.ToBoolean(buffer, 57);
                        discharge.hasCellTempHi = BitConverter.ToBoolean(buffer, 58);

                        discharge.hasAmbientTempLo = BitConverter.ToBoolean(buffer, 59);
                        discharge.hasAmbientTempHi = BitConverter.ToBoolean(buffer, 60);

                        discharge.hasSupplyVoltLo = BitConverter.ToBoolean(buffer, 61);
                        discharge.hasSupplyVoltPause = BitConverter.ToBoolean(buffer, 62);

                        discharge.hasShuntVoltLo = BitConverter.ToBoolean(buffer, 63);
                        discharge.hasShuntVoltPause = BitConverter.ToBoolean(buffer, 64);
                        discharge.hasShuntVoltLimPower = BitConverter.ToBoolean(buffer, 65);
                        discharge.hasShuntSocLo = BitConverter.ToBoolean(buffer, 66);
                        discharge.hasShuntSocPause = BitConverter.ToBoolean(buffer, 67);

                        discharge.CollectRxTime = rxTime;

                    }

                    // The thermal block (offsets 68 through 77) splits into a heat half (68–72)
                    // and a cool half (73–77). Each half has state, calculated and transition
                    // flags plus two temperature flags.
                    ControlThermalStatusSchema thermal = data.ControlThermalStatus;
                    lock (thermal.thisLock)
                    {
                        thermal.IsOnStateHeat = BitConverter.ToBoolean(buffer, 68);
                        thermal.IsOnCalcHeat = BitConverter.ToBoolean(buffer, 69);
                        thermal.IsTransitionHeat = BitConverter.ToBoolean(buffer, 70);
                        thermal.hasAmbientTempLo = BitConverter.ToBoolean(buffer, 71);
                        thermal.hasCellsInTempLo = BitConverter.ToBoolean(buffer, 72);

                        thermal.IsOnStateCool = BitConverter.ToBoolean(buffer, 73);
                        thermal.IsOnCalcCool = BitConverter.ToBoolean(buffer, 74);
                        thermal.IsTransitionCool = BitConverter.ToBoolean(buffer, 75);
                        thermal.hasAmbientTempHi = BitConverter.ToBoolean(buffer, 76);
                        thermal.hasCellsInTempHi = BitConverter.ToBoolean(buffer, 77);

                        thermal.CollectRxTime = rxTime;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the try, such as one from a null data or a null schema,
                    // is wrapped with the class name as message and the original as
                    // InnerException. Schemas updated before the failure keep their new values.
                    throw new ArgumentException(nameof(MsgControlLogicStatus_01), ex);
                }
            }
            else
            {
                // Reached for any length other than 78, including an empty array; the cache is not
                // touched.
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
