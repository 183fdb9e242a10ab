/*
 * Decodes the 79-byte second version of the control logic status message into the cache's
 * critical, charge, discharge and thermal status schemas. Offsets 8 through 77 follow the same
 * layout as the 78-byte first version, and one trailing byte at offset 78 carries an extra charge
 * bypass flag. Each schema is updated under its own lock in a fixed order: critical, then charge,
 * then discharge, then thermal. All four share one timestamp captured before the first lock.
 * Errors raised while decoding are rethrown as ArgumentException with the original as inner
 * exception.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>   MsgControlLogicStatus_02 class. </summary>
    public class MsgControlLogicStatus_02
    {
        internal const MsgTypes MsgType = MsgTypes.ControlLogicStatusInfo_02;
        /// <summary>
        /// This version is one byte longer than the first, so the highest index read, 78, is the
        /// last byte of the buffer.
        /// </summary>
        internal const int MsgLength = 79;
        /// <summary>   Parses. </summary>
        /// <exception cref="ArgumentNullException">        Thrown when one or more required arguments are
        ///                                                 null. </exception>
        /// <exception cref="ArgumentOutOfRangeException">  Thrown when one or more arguments are outside
        ///                                                 the required range. </exception>
        /// <param name="buffer">   The buffer. </param>
        /// <param name="data">     The data. </param>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            // A null buffer fails here before any cache access; a null data is only detected
            // inside the try below.
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            if (buffer.Length == MsgLength)
            {
                try
                {
                    // Captured once before locking, so the four schemas carry the same
                    // CollectRxTime even if waiting on a lock delays later blocks.
                    DateTime rxTime = DateTime.Now;
                    ControlCriticalStatusSchema critical = data.ControlCriticalStatus;
                    lock (critical.thisLock)
                    {
                        // These are single-byte flags: BitConverter.ToBoolean reads true for any
                        // nonzero byte and false only for 0x00.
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

                        critical.CollectRxTime = rxTime;
                    }

                    // Locks are taken one after another and never nested, so no schema lock is
                    // held while waiting for the next one.
                    ControlChargeStatusSchema charge = data.ControlChargeStatus;
                    lock (charge.thisLock)
                    {
                        charge.IsOnState = BitConverter.ToBoolean(buffer, 25);
                        charge.IsLimPower = BitConverter.ToBoolean(buffer, 26);
                        charge.IsTransition = BitConverter.ToBoolean(buffer, 27);

                        // These enum casts are unchecked: any byte from 0 to 255 is stored even if
                        // PlcPowerRates has no member for it.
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

                        // Offset 78 is the byte this version adds after the 0–77 layout it shares
                        // with the first version. It belongs to the charge schema, so it is
                        // written under the charge lock rather than in offset order.
                        charge.hasBypassSessionLo = BitConverter.ToBoolean(buffer, 78);

                        // Set last inside the lock, after every charge field including the
                        // trailing-byte flag.
                        charge.CollectRxTime = rxTime;
                    }

                    // Discharge offsets 49 through 67 are unchanged from the first version.
                    ControlDischargeStatusSchema discharge = data.ControlDischargeStatus;
                    lock (discharge.thisLock)
                    {
                        // Msg byte index 49

                        discharge.IsOnState = BitConverter.ToBoolean(buffer, 49);
                        discharge.IsLimPower = BitConverter.ToBoolean(buffer, 50);
                        discharge.IsTransition = BitConverter.ToBoolean(buffer, 51);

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

                    // Thermal offsets 68 through 77 are unchanged: heat fields occupy 68–72 and
                    // cool fields 73–77.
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
                    // Any decoding failure is wrapped with this class's name as message. Blocks
                    // written before the failure are not rolled back; for example, a failure while
                    // reading charge leaves the new critical values in place.
                    throw new ArgumentException(nameof(MsgControlLogicStatus_02), ex);
                }
            }
            else
            {
                // Any other length, including the 78-byte first version, ends here without
                // touching the cache.
                throw new ArgumentOutOfRangeException();
            }
        }
    }

}
