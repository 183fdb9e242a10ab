/*
 * Encodes heating and cooling control settings into a 39-byte save command. The header comes from
 * MsgHeader.Prepare. A heat block and a cool block follow with the same layout, then one bypass
 * monitor flag, the auth token from the data cache, and the checksum at index 38.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class MsgSaveControlThermalSetup_01
    {
        internal const int MsgLength = 39;
        internal const MsgTypes MsgType = MsgTypes.CmdSave_ThermalSetup_01;

        /// <summary>
        /// Transform Header properties to a byte array
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(IControlThermalSetupSchema setup,
                                      IConnectionMsgHeader stats,
                                      IDataCache data)
        {
            var bytes = MsgHeader.Prepare(stats,
                                          MsgLength,
                                          (MsgTypes)MsgType);

            bytes[8] = (byte)setup.SetupVers;
            // The heat block runs from 9 to 21: a mode byte, two 4-byte timers, then a low cell
            // temperature and a low ambient temperature, each followed by its flag byte.
            bytes[9] = (byte)setup.ControlModeHeat;
            bytes.Merge(10, setup.StopTimerIntervalHeat);
            bytes.Merge(14, setup.StartTimerIntervalHeat);

            bytes.MergeCelcius(18, setup.LoCellTemp);
            bytes.Merge(19, BitPosition.Zero, setup.MonitorLoCellTemp);

            bytes.MergeCelcius(20, setup.LoAmbientTemp);
            bytes.Merge(21, BitPosition.Zero, setup.MonitorLoAmbient);

            // The cool block repeats the heat layout 13 bytes further on: mode 9 becomes 22,
            // timers 10 and 14 become 23 and 27, and temperatures 18 and 20 become 31 and 33.
            bytes[22] = (byte)setup.ControlModeCool;
            bytes.Merge(23, setup.StopTimerIntervalCool);
            bytes.Merge(27, setup.StartTimerIntervalCool);

            bytes.MergeCelcius(31, setup.HiCellTemp);
            bytes.Merge(32, BitPosition.Zero, setup.MonitorHiCellTemp);

            bytes.MergeCelcius(33, setup.HiAmbientTemp);
            bytes.Merge(34, BitPosition.Zero, setup.MonitorHiAmbient);

            bytes.Merge(35, BitPosition.Zero, setup.MonitorInBypass);
            // The token takes the two bytes 36 and 37, between the last flag and the checksum.
            bytes.MergeAuthToken(36, data);

            bytes.MergeChecksum(38);
            return bytes;
        }
    }
}
