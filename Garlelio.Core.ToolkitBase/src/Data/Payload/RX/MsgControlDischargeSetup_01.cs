/*
 * Decodes a 48-byte discharge-setup message into the data cache's discharge-setup schema. It
 * covers temperature limits, low supply, cell and shunt voltage limits with resume values,
 * state-of-charge thresholds and two timers, read at fixed offsets from byte 8 to byte 47. The
 * message has no version byte, so SetupVers is set to 0. Parse returns without change when
 * DisableRefresh is set and writes under the schema's thisLock otherwise. Decode failures are
 * rethrown as ArgumentException wrapping the original.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Schema;
    using Types;
    using Types.Enums;
    using Interfaces;

    public class MsgControlDischargeSetup_01
    {
        /// <summary>
        /// Handler for 0x198 - Discharge Control setup.
        /// </summary>
        /// <param name="buffer">Byte array data that is field decoded and set to <b>cds</b>.</param>
        /// <param name="data">WebPortal instance</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException">buffer length is not 48</exception>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if(buffer == null)
                throw new ArgumentNullException();

            // Currently only 48
            if(buffer.Length == 48)
            {
                ControlDischargeSetupSchema cds = data.ControlDischargeSetup;
                // Read outside the lock; returning here changes nothing and raises no error.
                if (cds.DisableRefresh)
                    return;
                lock (cds.thisLock)
                {
                    try
                    {
                        // Decode byterrange and assign to v-model
                        cds.ControlMode = (ControlDischgModes)buffer[8];
                        // Unlike the 60-byte charge layout, byte 9 here is one boolean, true for
                        // any nonzero value.
                        cds.AllowLimPowerStage = BitConverter.ToBoolean(buffer, 9);
                        cds.MonitorCellTempLo = BitConverter.ToBoolean(buffer, 10);
                        cds.MonitorCellTempHi = BitConverter.ToBoolean(buffer, 11);
                        cds.CellTempLo = MsgConverter.ToCelcius(buffer, 12);
                        cds.CellTempHi = MsgConverter.ToCelcius(buffer, 13);
                        cds.MonitorAmbientLo = BitConverter.ToBoolean(buffer, 14);
                        cds.MonitorAmbientHi = BitConverter.ToBoolean(buffer, 15);
                        cds.AmbientTempLo = MsgConverter.ToCelcius(buffer, 16);
                        cds.AmbientTempHi = MsgConverter.ToCelcius(buffer, 17);
                        cds.MonitorSupplyLo = BitConverter.ToBoolean(buffer, 18);
                        // The offsets give each supply, cell and shunt voltage field two bytes;
                        // for example, the supply fields take 19 to 20 and 21 to 22, so the next
                        // field starts at 23.
                        cds.SupplyVoltLo = MsgConverter.ToSupplyV(buffer, 19);
                        cds.SupplyVoltResume = MsgConverter.ToSupplyV(buffer, 21);
                        cds.MonitorCellVoltLo = BitConverter.ToBoolean(buffer, 23);
                        cds.CellVoltLo = MsgConverter.ToVoltFromMilli(buffer, 24);
                        cds.CellVoltResume = MsgConverter.ToVoltFromMilli(buffer, 26);
                        cds.CellVoltLimPower = MsgConverter.ToVoltFromMilli(buffer, 28);
                        cds.MonitorShuntVoltLo = BitConverter.ToBoolean(buffer, 30);
                        cds.ShuntVoltLo = MsgConverter.ToShuntVolt(buffer, 31, data);
                        cds.ShuntVoltResume = MsgConverter.ToShuntVolt(buffer, 33, data);
                        cds.ShuntVoltLimPower = MsgConverter.ToShuntVolt(buffer, 35, data);
                        cds.MonitorShuntSocLo = BitConverter.ToBoolean(buffer, 37);
                        // Each state-of-charge field takes a single byte, 38 and 39, so the timers
                        // start at 40.
                        cds.ShuntSocLo = MsgConverter.ToSoc(buffer, 38);
                        cds.ShuntSocResume = MsgConverter.ToSoc(buffer, 39);
                        cds.StopTimerInterval = BitConverter.ToUInt32(buffer, 40);
                        // Bytes 44 to 47, the last four of the buffer, in host byte order.
                        cds.StartTimerInterval = BitConverter.ToUInt32(buffer, 44);
                    
                        // Set to 0 because this layout carries no version byte.
                        cds.SetupVers = 0;
                        cds.CollectRxTime = DateTime.Now;
                        return;
                    }
                    catch (Exception ex)
                    {
                        // The original exception becomes the inner exception; fields written
                        // before the failing line keep their new values.
                        throw new ArgumentException(nameof(MsgControlDischargeSetup_01), ex);
                    }
                }
            }
            throw new ArgumentOutOfRangeException();
        }
    }
}
