/*
 * Decodes a 48-byte rapid-status payload into the live cell statistics. These are cell voltage,
 * temperature and bypass extremes, each paired with an identifying byte, plus averages, cell
 * counts and bypass session totals. Every field is written in a single lock block, ending with the
 * receive-time stamp.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public partial class MsgStatusRapid
    {
        internal const MsgTypes MsgType = MsgTypes.StatusRapidInfo;
        /// <summary>
        /// Only a buffer of exactly this length is accepted.
        /// </summary>
        internal const int MsgLength = 48;

        [ExcludeFromCodeCoverage]
        public static void Parse(byte[] buffer, IDataCache data)
        {
            var rxTime = DateTime.Now;
            Parse(buffer, data, rxTime);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer is null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length != MsgLength)
            {
                throw new ArgumentOutOfRangeException();
            }

            var cell = data.LiveCellStats;

            // One lock covers every field, so a reader using the same lock sees either all of this
            // message or none of it.
            lock (cell.thisLock)
            {
                cell.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, MsgIndex.CellMinVoltLo);
                cell.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, MsgIndex.CellMaxVoltLo);

                // Each extreme has a companion _ID byte read from its matching USN index. A
                // changed min or max therefore always arrives together with its identifier.
                cell.MinCellVolt_ID = buffer[MsgIndex.CellMinVoltUSN];
                cell.MaxCellVolt_ID = buffer[MsgIndex.CellMaxVoltUSN];

                cell.MinCellTemp = MsgConverter.ToCelcius(buffer, MsgIndex.CellMinTemp);
                cell.MaxCellTemp = MsgConverter.ToCelcius(buffer, MsgIndex.CellMaxTemp);
                cell.MinCellTemp_ID = buffer[MsgIndex.CellMinTempUSN];
                cell.MaxCellTemp_ID = buffer[MsgIndex.CellMaxTempUSN];

                cell.MinBypassAmp = MsgConverter.ToAmpFromMilli(buffer, MsgIndex.CellMinBypassLo);
                cell.MaxBypassAmp = MsgConverter.ToAmpFromMilli(buffer, MsgIndex.CellMaxBypassLo);

                cell.MinBypassPWM_ID = buffer[MsgIndex.CellMinBypassUSN];
                cell.MaxBypassPWM_ID = buffer[MsgIndex.CellMaxBypassUSN];

                cell.MinBypassTemp = MsgConverter.ToCelcius(buffer, MsgIndex.CellMinByTemp);
                cell.MaxBypassTemp= MsgConverter.ToCelcius(buffer, MsgIndex.CellMaxByTemp);
                cell.MinBypassTemp_ID = buffer[MsgIndex.CellMinByUSN];
                cell.MaxBypassTemp_ID = buffer[MsgIndex.CellMaxByUSN];

                cell.AvgCellVolt = MsgConverter.ToVoltFromMilli(buffer, MsgIndex.CellAvgVolt);
                cell.AvgCellTemp = MsgConverter.ToCelcius(buffer, MsgIndex.CellAvgTemp);

                // Each count is a single raw byte, ranging from 0 to 255.
                cell.NumOfCellsAboveInitalPWM = buffer[MsgIndex.Cnt_AboveIniBY];
                cell.NumOfCellsAboveFinalPWM = buffer[MsgIndex.Cnt_AboveEndBY];
                cell.NumOfCellsInBypass = buffer[MsgIndex.Cnt_NowInBypass];
                cell.NumOfCellsOverdue = buffer[MsgIndex.Cnt_OverdueBY];
                cell.NumOfCellsActive = buffer[MsgIndex.Cnt_Active];
                cell.NumOfCells = buffer[MsgIndex.Cnt_Total];


                // Convert.ToDecimal throws OverflowException on a NaN or infinite float. That
                // would leave the fields above already updated and CollectRxTime unchanged, and
                // the exception passes to the caller.
                cell.MinBypassSession = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.Session_Min_mAhLo));
                cell.MaxBypassSession = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.Session_Max_mAhLo));
                cell.MinBypassSession_ID = buffer[MsgIndex.Session_Min_mAh_USN];
                cell.MaxBypassSession_ID = buffer[MsgIndex.Session_Max_mAh_USN];
                // Stamped last, so the receive time changes only after every field has been
                // written.
                cell.CollectRxTime = rxTime;


            }
        }
    }

}
