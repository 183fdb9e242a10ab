/*
 * Decodes a 62-byte critical-setup message into the data cache's critical-setup schema. Cell,
 * supply, ambient and shunt limits, peak charge and discharge currents and three timers are read
 * at fixed offsets from byte 8 to byte 61. Optional fields the message lacks get fixed values, and
 * SetupVers is set to 0 because this layout has no version byte. Fields are written under the
 * schema's thisLock unless DisableRefresh is set. With no try block, a converter failure surfaces
 * with its own exception type.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Schema;
    using Types;
    using Types.Enums;
    using Interfaces;

    /// <summary>
    /// For WebPortal 1 only
    /// </summary>
    public class MsgControlCriticalSetup_01
    {
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
                throw new ArgumentNullException();
            // currently only 62
            if (buffer.Length == 62)
            {
                ControlCriticalSetupSchema ccs = data.ControlCriticalSetup;
                // Read outside the lock; a skipped update returns normally without error.
                if (ccs.DisableRefresh) // too frequent, skip occassionally
                    return;
                lock (ccs.thisLock)
                {
                    // An enum cast does not check membership, so any byte value from 0 to 255 is
                    // stored even when ControlModes has no such member.
                    ccs.ControlMode = (ControlModes)buffer[8];
                    // Any nonzero byte gives true, here and for every other ToBoolean field.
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
                    // The shunt voltage and current conversions receive the data cache as well as
                    // the buffer and offset.
                    ccs.ShuntVoltLo = MsgConverter.ToShuntVolt(buffer, 34, data);
                    ccs.ShuntVoltHi = MsgConverter.ToShuntVolt(buffer, 36, data);
                    ccs.ShuntVoltLoIdle = MsgConverter.ToShuntVolt(buffer, 38, data);
                    ccs.MonitorShuntPeakCharge = BitConverter.ToBoolean(buffer, 40);
                    ccs.ShuntPeakCharge = MsgConverter.ToShuntAmp(buffer, 41, data);
                    ccs.ShuntCrateCharge = MsgConverter.ToCrate(buffer, 43);
                    ccs.MonitorShuntPeakDischg = BitConverter.ToBoolean(buffer, 45);
                    ccs.ShuntPeakDischg = MsgConverter.ToShuntAmp(buffer, 46, data);
                    ccs.ShuntCrateDischg = MsgConverter.ToCrate(buffer, 48);
                    ccs.StopTimerInterval = BitConverter.ToUInt32(buffer, 50);
                    ccs.StartTimerInterval = BitConverter.ToUInt32(buffer, 54);
                    // Bytes 58 to 61, the last four of the buffer, read in host byte order.
                    ccs.TimeoutManualOverride = BitConverter.ToUInt32(buffer, 58);

                    // Set to 0 because this message has no version byte; the 63-byte layout reads
                    // its version from byte 62.
                    ccs.SetupVers = 0;

                    // false since no VoltShield optional criticals were sent in msg
                    ccs.IgnoreShuntOverdue = false;
                    ccs.MonitorRemoteOverdue = false;
                    ccs.MonitorRestart = false;

                    // optional criticals
                    ccs.PrechargeTimeInterval = 2000;
                    ccs.RecoverSupplyGapVolt = 1.00M;
                    ccs.RecoverShuntChargeLimit = 2.00M;
                    ccs.RecoverShuntDischgLimit = 15.00M;

                    ccs.CollectRxTime = DateTime.Now;
                }
                // Reached after the lock is released; returning here skips the length exception
                // below.
                return;
            }    
            // unknown version
            throw new ArgumentOutOfRangeException();
        }
    }
}
