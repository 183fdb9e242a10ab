/*
 * Decodes a batch of live cell-node readings: minimum and maximum cell voltage, maximum cell
 * temperature and bypass temperature. It uses the same header and contiguous-node scheme as
 * MsgCellNodeParam, but with 6-byte records. Each CellNodeItem is updated under its thisLock and
 * stamped in CollectRxTime1, which is kept separate from the settings timestamp CollectRxTime2.
 */
using System;
using static Garlelio.Core.ToolkitBase.Data.Types.MsgConverter;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Schema;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
	public class MsgCellNodeStatus
	{
		internal const MsgTypes MsgType = MsgTypes.CellNodeStatusInfo;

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
				// Example: usnCount 4 needs exactly 12 + 4 × 6 = 36 bytes, with records at 12, 18,
				// 24 and 30.
				int buffEnd = buffStart + (usnCount * 6);

				if (buffer.Length != buffEnd)
					throw new Exception();

				ushort usnCnt = usnFirst;
				for (int counter = 1; counter <= usnCount; counter++)
				{
					CellNodeItem item = DataParser.CollectCellNodeItem(data, usnCnt);

					lock (item.thisLock)
					{
						// A disabled item ends the batch here, leaving later nodes and
						// CellNodeStatus.CollectRxTime1 untouched.
						if (item.DisableRefresh)
							return;

						item.MinCellVolt = ToVoltFromMilli(buffer, buffStart);
						item.MaxCellVolt = ToVoltFromMilli(buffer, buffStart + 2);
						item.MaxCellTemp = ToCelcius(buffer, buffStart + 4);
						item.BypassTemp = ToCelcius(buffer, buffStart + 5);

						item.CollectRxTime1 = rxTime;
					}

					buffStart += 6;
					usnCnt++;
				}

				data.CellNodeStatus.CollectRxTime1 = rxTime;
			}
			catch (Exception e)
			{
				// Both length mismatches and decoding errors arrive here and are wrapped with the
				// class name as the message.
				throw new ArgumentException(nameof(MsgCellNodeStatus), e);
			}
		}
	}
}
