/*
 * Decodes one fixed 52-byte cell-node message into the CellNodeItem chosen by byte 8. It fills the
 * live readings, limits, versions, serial number and bypass data in a single pass. The item comes
 * from DataParser.CollectCellNodeItem and is written under its own thisLock. CellNodeStatus then
 * gets the same receive time in CollectRxTime2, the timestamp that MsgCellNodeParam also sets.
 * Bytes 0 to 7 are not read here.
 */
using System;
using static Garlelio.Core.ToolkitBase.Data.Types.MsgConverter;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
	public class MsgCellNodeFull
	{
		internal const MsgTypes MsgType = MsgTypes.CellsFullInfo;
		internal const int MsgLength = 52;

		public static void Parse(byte[] buffer, IDataCache data)
		{
			if (buffer == null)
				throw new ArgumentNullException();

			// A length other than 52 throws ArgumentOutOfRangeException outside the try block, so
			// that error is not wrapped like the decoding errors below.
			if (buffer.Length == MsgLength)
			{
				if (data.CellNodeStatus.DisableRefresh)
					return;

				var rxTime = DateTime.Now;

				try
				{
					// A zero in byte 8 is treated as no node, and the message is dropped without
					// touching the cache.
					ushort usn = buffer[8];
					if (usn == 0)
						return;

					CellNodeItem item = DataParser.CollectCellNodeItem(data, usn);

					lock (item.thisLock)
					{
						if (item.DisableRefresh)
							return;

						item.USN = buffer[9];

						item.MinCellVolt = ToVoltFromMilli(buffer, 10);
						item.MaxCellVolt = ToVoltFromMilli(buffer, 12);
						item.MaxCellTemp = ToCelcius(buffer, 14);
						item.BypassTemp = ToCelcius(buffer, 15);
						item.BypassAmp = ToAmpFromMilli(buffer, 16);

						item.DataErrorCounter = buffer[18];
						item.ResetCounter = buffer[19];

						item.Status = (Enums.NodeStatuses)buffer[20];

						// ToBoolean returns true for any non-zero byte, not only 1.
						item.IsOverdue = BitConverter.ToBoolean(buffer, 21);

						item.LoCellVolt = ToVoltFromMilli(buffer, 22);
						item.HiCellVolt = ToVoltFromMilli(buffer, 24);
						item.BypassVoltLevel = ToVoltFromMilli(buffer, 26);
						item.BypassAmpLimit = ToAmpFromMilli(buffer, 28);

						item.BypassTempLimit = ToCelcius(buffer, 30);
						item.HiCellTemp = ToCelcius(buffer, 31);

						item.RawVoltCalOffset = buffer[32];

						item.FwVers = BitConverter.ToUInt16(buffer, 33);
						item.HwVers = BitConverter.ToUInt16(buffer, 35);
						item.BootVers = BitConverter.ToUInt16(buffer, 37);

						item.SerialNo = BitConverter.ToUInt32(buffer, 39);

						// This runs after FwVers, HwVers and BootVers are stored because it is
						// passed the updated item itself.
						item.HwVersText = CellNodeItem.ToHwVersText(item);

						item.BypassInitialDate = ToDateTimeNullable(buffer, 43);

						// Reads four bytes, 47 to 50, in the machine's byte order, leaving
						// RepeatCellV at 51 as the last of the 52 bytes.
						item.BypassSessionAh = (decimal)BitConverter.ToSingle(buffer, 47);

						item.RepeatCellV = buffer[51];

						item.CollectRxTime2 = rxTime;
					}

					data.CellNodeStatus.CollectRxTime2 = rxTime;
				}
				catch (Exception e)
				{
					// Any decoding failure is rethrown as an ArgumentException whose message is
					// the class name, with the original error as the inner exception.
					throw new ArgumentException(nameof(MsgCellNodeFull), e);
				}
			}
			else
				throw new ArgumentOutOfRangeException();
		}
	}
}
