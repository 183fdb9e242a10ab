/*
 * Decodes a 63-byte critical-setup message into the shared critical-setup schema. Bytes 8 to 61
 * use the same offsets as the 62-byte layout, and byte 62 adds the setup version. Parse rejects a
 * null buffer or wrong length and returns early when DisableRefresh is set. Otherwise it writes
 * all fields under the schema's thisLock. Optional fields the message lacks get fixed values on
 * every decode. Without a try block, converter exceptions propagate unchanged, and fields written
 * before a failure keep their new values.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Schema;
    using Types;
    using Types.Enums;
    using Interfaces;

    public class MsgControlCriticalSetup_02
    {
        internal const MsgTypes MsgType = MsgTypes.CriticalSetupInfo;

        /// <summary>
        /// One byte longer than the 62-byte layout; the extra final byte carries the setup version.
        /// </summary>
        internal const int MsgLength = 63;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
                throw new ArgumentNullException();
            
            // currently only 63
            if (buffer.Length == MsgLength)
            {
                ControlCriticalSetupSchema ccs = data.ControlCriticalSetup;
                // Read outside the lock; returning here changes nothing and raises no error.
                if (ccs.DisableRefresh) // too frequent, skip occassionally
                    return;
                lock (ccs.thisLock)
                {
                    // The enum cast stores any byte value without checking it against
                    // ControlModes.
                    ccs.ControlMode = (ControlModes)buffer[8];
                    ccs.AutoRecovery = BitConverter.ToBoolean(buffer, 9);
                    ccs.IgnoreCellsOverdue = BitConverter.ToBoolean(buffer, 10);
                    ccs.MonitorCellVoltLo = BitConverter.ToBoolean(buffer, 11);
                    ccs.MonitorCellVoltHi = BitConverter.ToBoolean(buffer, 12);
                    ccs.CellVoltLo = MsgConverter.ToVoltFromMilli(buffer, 13);
                    ccs.CellVoltHi = MsgConverter.ToVoltFromMilli(buffer, 15);
                    ccs.MonitorCellTempLo = BitConverter.ToBoolean(buffer, 17);
                    ccs.MonitorCellTempHi = BitConverter.ToBoolean(buffer, 18);
                    ccs.CellTempLo = MsgConverter.ToCelcius(buffer, 19);
                    ccs.CellTempHi = MsgConverter.ToCelcius(buffer, 20);
                    ccs.MonitorSupplyLo = BitConverter.ToBoolean(buffer, 21);
                    ccs.MonitorSupplyHi = BitConverter.ToBoolean(buffer, 22);
                    ccs.SupplyVoltLo = MsgConverter.ToSupplyV(buffer, 23);
                    ccs.SupplyVoltHi = MsgConverter.ToSupplyV(buffer, 25);
                    ccs.MonitorAmbientLo = BitConverter.ToBoolean(buffer, 27);
                    ccs.MonitorAmbientHi = BitConverter.ToBoolean(buffer, 28);
                    ccs.AmbientTempLo = MsgConverter.ToCelcius(buffer, 29);
                    ccs.AmbientTempHi = MsgConverter.ToCelcius(buffer, 30);
                    ccs.MonitorShuntVoltLo = BitConverter.ToBoolean(buffer, 31);
                    ccs.MonitorShuntVoltHi = BitConverter.ToBoolean(buffer, 32);
                    ccs.MonitorShuntVoltLoIdle = BitConverter.ToBoolean(buffer, 33);
                    ccs.ShuntVoltLo = MsgConverter.ToShuntVolt(buffer, 34, data);
                    ccs.ShuntVoltHi = MsgConverter.ToShuntVolt(buffer, 36, data);
                    ccs.ShuntVoltLoIdle = MsgConverter.ToShuntVolt(buffer, 38, data);
                    ccs.MonitorShuntPeakCharge = BitConverter.ToBoolean(buffer, 40);
                    ccs.ShuntPeakCharge = MsgConverter.ToShuntAmp(buffer, 41, data);
                    ccs.ShuntCrateCharge = MsgConverter.ToCrate(buffer, 43);
                    ccs.MonitorShuntPeakDischg = BitConverter.ToBoolean(buffer, 45);
                    ccs.ShuntPeakDischg = MsgConverter.ToShuntAmp(buffer, 46, data);
                    ccs.ShuntCrateDischg = MsgConverter.ToCrate(buffer, 48);
                    // The three timers at 50, 54 and 58 each take four bytes in host byte order;
                    // on a little-endian host 0xE8 0x03 0x00 0x00 gives 1000.
                    ccs.StopTimerInterval = BitConverter.ToUInt32(buffer, 50);
                    ccs.StartTimerInterval = BitConverter.ToUInt32(buffer, 54);
                    ccs.TimeoutManualOverride = BitConverter.ToUInt32(buffer, 58);

                    // false since no VoltShield optional criticals were sent in msg
                    ccs.IgnoreShuntOverdue = false;
                    ccs.MonitorRemoteOverdue = false;
                    ccs.MonitorRestart = false;

                    // optional criticals
                    ccs.PrechargeTimeInterval = 2000;
                    ccs.RecoverSupplyGapVolt = 1.00M;
                    ccs.RecoverShuntChargeLimit = 2.00M;
                    ccs.RecoverShuntDischgLimit = 15.00M;

                    // Local time at decode; the message carries no timestamp.
                    ccs.CollectRxTime = DateTime.Now;
                    // Written last, from the final byte.
                    ccs.SetupVers = buffer[62];
                }
                // Reached after the lock is released; returning here skips the length exception
                // below.
                return;
            }
            throw new ArgumentOutOfRangeException();
        }
    }
}
