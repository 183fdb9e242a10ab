/*
 * Decodes the 36-byte second version of the thermal setup message into ControlThermalSetup.
 * Offsets 8 through 34 are laid out exactly as in the 35-byte first version, and a version byte is
 * appended at offset 35. Cutouts are again derived by copying the freshly read thresholds. The
 * schema is left untouched while DisableRefresh is set, and any length other than 36 throws
 * ArgumentOutOfRangeException.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>   MsgControlThermalSetup_02 class. </summary>
    public class MsgControlThermalSetup_02
    {
        internal const MsgTypes MsgType = MsgTypes.ThermalSetupInfo_02;
        /// <summary>
        /// One byte longer than the first version; the extra byte is the setup version, read last.
        /// </summary>
        internal const int MsgLength = 36;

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
            if (buffer.Length == MsgLength)
            {
                var thermal = data.ControlThermalSetup;
                // Checked outside the lock; when set, the method returns without updating any
                // field or the timestamp.
                if (thermal.DisableRefresh)
                {
                    return;
                }
                lock (thermal.thisLock)
                {
                    // The byte is cast to ControlModes without any range check.
                    thermal.ControlModeHeat = (ControlModes)buffer[8];
                    thermal.MonitorLoCellTemp = BitConverter.ToBoolean(buffer, 9);
                    thermal.MonitorLoAmbient = BitConverter.ToBoolean(buffer, 10);
                    thermal.LoCellTemp = MsgConverter.ToCelcius(buffer, 11);
                    thermal.LoAmbientTemp = MsgConverter.ToCelcius(buffer, 12);
                    // Two 4-byte intervals at 13 and 17 fill offsets 13 through 20, ending just
                    // before the cool mode byte at 21.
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

                    // new in vers 2
                    thermal.LoCellTempCutout = thermal.LoCellTemp;
                    // Runs after the thresholds are decoded, so each cutout equals this message's
                    // threshold; for example, the decoded HiCellTemp is mirrored into
                    // HiCellTempCutout.
                    thermal.LoAmbientCutout = thermal.LoAmbientTemp;
                    thermal.HiCellTempCutout = thermal.HiCellTemp;
                    thermal.HiAmbientCutout = thermal.HiAmbientTemp;

                    thermal.CollectRxTime = DateTime.Now;
                    // Read from the final byte, offset 35, and stored as-is; the first version
                    // writes 0 here instead.
                    thermal.SetupVers = buffer[35];
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
