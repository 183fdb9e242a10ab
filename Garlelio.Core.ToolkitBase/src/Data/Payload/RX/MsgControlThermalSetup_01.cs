/*
 * Decodes a 35-byte thermal setup message into the cache's ControlThermalSetup schema: a heat
 * block from offset 8 and a cool block from offset 21. Each block has a control mode, monitor
 * flags, temperature thresholds and two 32-bit timer intervals. This layout has no cutout or
 * version fields, so the four cutout values are copied from the thresholds just read and SetupVers
 * is set to 0. Nothing is written while DisableRefresh is set.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>   MsgControlThermalSetup_01 class. </summary>
    public class MsgControlThermalSetup_01
    {
        internal const MsgTypes MsgType = MsgTypes.ThermalSetupInfo_01;

        /// <summary>   Parses. </summary>
        /// <exception cref="ArgumentNullException">        Thrown when one or more required arguments are
        ///                                                 null. </exception>
        /// <exception cref="ArgumentOutOfRangeException">  Thrown when one or more arguments are outside
        ///                                                 the required range. </exception>
        /// <param name="buffer">   The buffer. </param>
        /// <param name="data">     The data. </param>
        public static void Parse(
            byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            // The last field is a 4-byte interval at offset 31 that ends at byte 34, so exactly 35
            // bytes are required.
            if (buffer.Length == 35)
            {
                var thermal = data.ControlThermalSetup;
                // Checked outside the lock; when set, the method returns before any field or the
                // timestamp changes.
                if (thermal.DisableRefresh)
                {
                    return;
                }
                lock (thermal.thisLock)
                {
                    // Unchecked enum cast of one byte: a value with no ControlModes member is
                    // stored as-is.
                    thermal.ControlModeHeat = (ControlModes)buffer[8];
                    thermal.MonitorLoCellTemp = BitConverter.ToBoolean(buffer, 9);
                    thermal.MonitorLoAmbient = BitConverter.ToBoolean(buffer, 10);
                    // Each temperature is converted from the single byte at its offset, which is
                    // why the interval after LoAmbientTemp (offset 12) starts at 13.
                    thermal.LoCellTemp = MsgConverter.ToCelcius(buffer, 11);
                    thermal.LoAmbientTemp = MsgConverter.ToCelcius(buffer, 12);
                    // ToUInt32 reads four bytes in platform byte order: Stop occupies bytes 13–16
                    // and Start bytes 17–20.
                    thermal.StopTimerIntervalHeat = BitConverter.ToUInt32(buffer, 13);
                    thermal.StartTimerIntervalHeat = BitConverter.ToUInt32(buffer, 17);

                    thermal.ControlModeCool = (ControlModes)buffer[21];
                    thermal.MonitorHiCellTemp = BitConverter.ToBoolean(buffer, 22);
                    thermal.MonitorHiAmbient = BitConverter.ToBoolean(buffer, 23);
                    thermal.MonitorInBypass = BitConverter.ToBoolean(buffer, 24);
                    thermal.HiCellTemp = MsgConverter.ToCelcius(buffer, 25);
                    thermal.HiAmbientTemp = MsgConverter.ToCelcius(buffer, 26);
                    thermal.StopTimerIntervalCool = BitConverter.ToUInt32(buffer, 27);
                    thermal.StartTimerIntervalCool = BitConverter.ToUInt32(buffer, 31);

                    thermal.SetupVers = 0;

                    // new in vers 2

                    thermal.LoCellTempCutout = thermal.LoCellTemp;
                    // The cutouts are assigned after the thresholds, so each equals the value
                    // decoded from this message. Placed before them, they would copy the previous
                    // message's thresholds.
                    thermal.LoAmbientCutout = thermal.LoAmbientTemp;
                    thermal.HiCellTempCutout = thermal.HiCellTemp;
                    thermal.HiAmbientCutout = thermal.HiAmbientTemp;

                    // Set only when a parse completes with refresh enabled.
                    thermal.CollectRxTime = DateTime.Now;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
