/*
 * Decodes a variable-length batch of cell-node settings. A header gives how many nodes follow and
 * the first node number, then one 21-byte record follows per node in ascending node order. Each
 * record updates the matching CellNodeItem under its thisLock. Every item and
 * CellNodeStatus.CollectRxTime2 get one shared receive time. The two-argument overload stamps
 * DateTime.Now before parsing, while the three-argument one lets the caller supply the time.
 */
using System;
using static Garlelio.Core.ToolkitBase.Data.Types.MsgConverter;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Schema;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
	public class MsgCellNodeParam
	{
		internal const MsgTypes MsgType = MsgTypes.CellNodeParamInfo;

		public static void Parse(byte[] buffer, IDataCache data)
		{
			var rxTime = DateTime.Now;

			Parse(buffer, data, rxTime);
		}

		public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
		{
			if (buffer == null)
				throw new ArgumentNullException();

			if (data.CellNodeStatus.DisableRefresh)
				return;

			try
			{
				ushort packetSeq = buffer[8];

				// usnCount comes from a single byte, so a batch holds at most 255 records.
				int usnCount = buffer[9];
				ushort usnFirst = buffer[10];
				ushort usnLast = buffer[11];

				if (usnCount == 0)
					return;

				if (usnFirst == 0)
					return;

				if (usnLast == 0)
					return;

				int buffStart = 12;
				// Example: usnCount 3 gives 12 + 3 × 21 = 75, so the buffer must be exactly 75
				// bytes, with records starting at 12, 33 and 54.
				int buffEnd = buffStart + (usnCount * 21);

				// This is thrown inside the try, so a length mismatch reaches the caller as the
				// ArgumentException below.
				if (buffer.Length != buffEnd)
					throw new Exception();

				// Node numbers are taken as contiguous, so the record at each step belongs to
				// usnFirst plus the number of steps already taken.
				ushort usnCnt = usnFirst;
				for (int counter = 1; counter <= usnCount; counter++)
				{
					CellNodeItem item = DataParser.CollectCellNodeItem(data, usnCnt);

					lock (item.thisLock)
					{
						// Returning here stops the whole batch, so later records and the status
						// timestamp are left as they were.
						if (item.DisableRefresh)
							return;

						item.HiCellTemp = ToCelcius(buffer, buffStart);
						item.BypassTempLimit = ToCelcius(buffer, buffStart + 1);
						item.RawVoltCalOffset = buffer[buffStart + 2];
						item.LoCellVolt = ToVoltFromMilli(buffer, buffStart + 3);
						item.HiCellVolt = ToVoltFromMilli(buffer, buffStart + 5);
						item.BypassVoltLevel = ToVoltFromMilli(buffer, buffStart + 7);
						item.BypassAmpLimit = ToAmpFromMilli(buffer, buffStart + 9);
						item.FwVers = BitConverter.ToUInt16(buffer, buffStart + 11);
						item.HwVers = BitConverter.ToUInt16(buffer, buffStart + 13);
						item.BootVers = BitConverter.ToUInt16(buffer, buffStart + 15);
						item.SerialNo = BitConverter.ToUInt32(buffer, buffStart + 17);

						item.HwVersText = CellNodeItem.ToHwVersText(item);

						item.CollectRxTime2 = rxTime;
					}

					// Moving the offset by the record size and the node number by one keeps the
					// two in step for the next record.
					buffStart += 21;
					usnCnt++;
				}

				data.CellNodeStatus.CollectRxTime2 = rxTime;
			}
			catch (Exception e)
			{
				throw new ArgumentException(nameof(MsgCellNodeParam), e);
			}
		}
	}
}
