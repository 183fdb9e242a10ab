/*
 * Decodes a 51-byte full report for a single cell node into that node's CellNodeItem. Parse checks
 * for null and length, respects the CellNodeStatus and per-item DisableRefresh flags, and ignores
 * node ID 0. It then writes readings, limits, version numbers, serial number and bypass session
 * data under the item's lock. The item gets CollectRxTime2, and so does CellNodeStatus afterwards.
 * Decode failures are rethrown as an ArgumentException.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgCellNodeFull_01
    {
        internal const MsgTypes MsgType = MsgTypes.CellsFullInfo_01;
        /// <summary>
        /// The last field, a four-byte float at offset 47, ends at byte 50, which is the final
        /// index of a 51-byte buffer.
        /// </summary>
        internal const int MsgLength = 51;

        #region **METHODS
        public static void Parse(byte[] buffer, Interfaces.IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // The length check sits outside the try, so a wrong length throws an unwrapped
            // ArgumentOutOfRangeException.
            if (buffer.Length == MsgLength)
            {
                if (data.CellNodeStatus.DisableRefresh)
                {
                    return;
                }
                DateTime datetime = DateTime.Now;
                try
                {
                    UInt16 nodeID = buffer[8];
                    // Node 0 is treated as no node, and the message is dropped without touching
                    // the cache.
                    if (nodeID == 0)
                    {
                        return;
                    }


                    // The node ID is a single byte, so only nodes 1 to 255 can be addressed by
                    // this message.
                    CellNodeItem item = DataParser.CollectCellNodeItem(data, nodeID);
                    lock (item.thisLock)
                    {
                        // Returning here also skips the CellNodeStatus timestamp below.
                        if (item.DisableRefresh)
                        {
                            return;
                        }
                        //USN
                        item.USN = buffer[9];
                        item.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 10);
                        item.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);
                        item.MaxCellTemp = MsgConverter.ToCelcius(buffer, 14);
                        item.BypassTemp = MsgConverter.ToCelcius(buffer, 15);
                        // The current reading at offset 16 spans up to 17, and the single-byte
                        // counters resume at 18 and 19.
                        item.BypassAmp = MsgConverter.ToAmpFromMilli(buffer, 16);
                        item.DataErrorCounter = buffer[18];
                        item.ResetCounter = buffer[19];
                        item.Status = (Enums.NodeStatuses)buffer[20];
                        item.IsOverdue = BitConverter.ToBoolean(buffer, 21);
                        item.LoCellVolt = MsgConverter.ToVoltFromMilli(buffer, 22);
                        item.HiCellVolt = MsgConverter.ToVoltFromMilli(buffer, 24);
                        item.BypassVoltLevel = MsgConverter.ToVoltFromMilli(buffer, 26);
                        item.BypassAmpLimit = MsgConverter.ToAmpFromMilli(buffer, 28);
                        item.BypassTempLimit = MsgConverter.ToCelcius(buffer, 30);
                        item.HiCellTemp = MsgConverter.ToCelcius(buffer, 31);
                        item.RawVoltCalOffset = buffer[32];

                        // The three version numbers are UInt16 values at 33, 35 and 37, followed
                        // by a four-byte UInt32 serial number at 39 to 42. All of them are read in
                        // the machine's byte order.
                        item.FwVers = BitConverter.ToUInt16(buffer, 33);
                        item.HwVers = BitConverter.ToUInt16(buffer, 35);
                        item.BootVers = BitConverter.ToUInt16(buffer, 37);
                        item.SerialNo = BitConverter.ToUInt32(buffer, 39);
                        // This must follow the version assignments above, because the text is
                        // computed from the item, which by now holds the new HwVers.
                        item.HwVersText = CellNodeItem.ToHwVersText(item);

                        // The date occupies bytes 43 to 46, since the bypass float begins at 47.
                        item.BypassInitialDate = MsgConverter.ToDateTimeNullable(buffer, 43);
                        item.BypassSessionAh = (decimal)BitConverter.ToSingle(buffer, 47);
                        item.RepeatCellV = 0; //Note: This version does not support this property.

                        item.CollectRxTime2 = datetime;
                    }
                    // This is written outside the item lock and only when the item update was not
                    // skipped.
                    data.CellNodeStatus.CollectRxTime2 = datetime;
                }
                catch (Exception ex)
                {
                    // Any decode error, such as an OverflowException from the float-to-decimal
                    // cast, is rethrown with the class name as the message and the original as the
                    // inner exception.
                    throw new ArgumentException(typeof(MsgCellNodeFull_01).Name, ex);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

        }
        #endregion
    }
}
