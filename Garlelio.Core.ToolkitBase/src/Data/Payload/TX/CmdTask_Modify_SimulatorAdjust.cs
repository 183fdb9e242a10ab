/*
 * Encodes a 29-byte simulator adjustment. Flag bits go in byte 8 and a count in byte 9. Cell
 * voltage and temperature targets and deltas fill bytes 10 to 15, and shunt voltage and current
 * settings fill bytes 16 to 25. The auth token follows at index 26 and the checksum at index 28.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// To adjust the simulator. To activate the simulator you to <see cref="CmdTask_Modify_WifiTxMode"/> RAPIDPOLL command
    /// </summary>
    public class CmdTask_Modify_SimulatorAdjust
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_ModifySimulatorAdjust;
        internal const int MsgLength = 29;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(
            Interfaces.ISimulatorAdjustSchema setup,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength, MsgType);

            // Both flags share byte 8: ShuntAmpAuto in bit Zero and RapidCell in bit One.
            MsgConverter.Merge(buffer, 3 + 1 + 4, BitPosition.Zero, setup.ShuntAmpAuto);
            MsgConverter.Merge(buffer, 3 + 1 + 4, BitPosition.One, setup.RapidCell);
            
            MsgConverter.Merge(buffer, 3 + 1 + 5, setup.BypassMaxNum);
            
            MsgConverter.MergeMilliVolt(buffer, 3 + 1 + 6, setup.CellVoltTarget);
            MsgConverter.MergeMilliVolt(buffer, 3 + 1 + 8, setup.CellVoltDelta);
            MsgConverter.MergeCelcius(buffer, 3 + 1 + 10, setup.CellTempTarget);
            MsgConverter.Merge(buffer, 3 + 1 + 11, (byte)setup.CellTempDelta);

            MsgConverter.MergeShuntV(buffer, 3 + 1 + 12, setup.ShuntVoltTarget, data);

            // The target is scaled by 1000 and sent as a 4-byte float at index 18, so 2.5 becomes
            // 2500.
            float fShuntAmpTarget = (float)(setup.ShuntAmpTarget * 1000);
            MsgConverter.Merge(buffer, 3 + 1 + 14, fShuntAmpTarget);

            // The delta gets the same scaling but is cast to ushort before the 2-byte write, which
            // drops the fraction: 1.2345 becomes 1234.5, which is sent as 1234.
            ushort fShuntAmpDelta = (ushort)(setup.ShuntAmpDelta * 1000);
            MsgConverter.Merge(buffer, 3 + 1 +18, fShuntAmpDelta);

            MsgConverter.MergeShuntV(buffer, 3 + 1 + 20, setup.ShuntVoltDelta, data);

            MsgConverter.MergeAuthToken(buffer, 3 + 1 + 22, data);

            // Lastly, calculate the payload checksum
            MsgConverter.MergeChecksum(buffer, MsgLength - 1);
            return buffer;
        }
    }
}
