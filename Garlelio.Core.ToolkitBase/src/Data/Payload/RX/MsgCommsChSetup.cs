/*
 * Copies a fixed 28-byte channel setup message into data.CommsChSetup. It holds the broadcast
 * flags and modes for USB, Wi-Fi UDP, CAN bus and MQTT, three 32-bit CAN bus addresses, the setup
 * version and the receive time. All writes happen under the record's thisLock, and a wrong length
 * throws ArgumentOutOfRangeException.
 */
using System;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
	public class MsgCommsChSetup
	{
		internal const MsgTypes MsgType = MsgTypes.CommsChSetupInfo;
		internal const int MsgLength = 28;

		public static void Parse(byte[] buffer, IDataCache data)
		{
			var rxTime = DateTime.Now;
			Parse(buffer, data, rxTime);
		}

		public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
		{
			if (buffer == null)
				throw new ArgumentNullException();

			if (buffer.Length == MsgLength)
			{
				var src = data.CommsChSetup;

				// The flag is checked before the lock is taken, and when it is set the message is
				// discarded and the record keeps its values.
				if (src.DisableRefresh)
					return;

				lock (src.thisLock)
				{
					src.UsbTxBroadcast = BitConverter.ToBoolean(buffer, 9);

					src.WifiUdpTxBroadcast = BitConverter.ToBoolean(buffer, 10);
					src.WifiBroadcastMode = (Enums.WifiBroadcastModes)buffer[11];

					src.CanbusTxBroadcast = BitConverter.ToBoolean(buffer, 12);
					src.CanbusMode = (Enums.CanbusModes)buffer[13];

					// Each address takes four bytes in the machine's byte order: 14–17, 18–21 and
					// 22–25.
					src.CanbusRemoteAddr = BitConverter.ToUInt32(buffer, 14);
					src.CanbusBaseAddr = BitConverter.ToUInt32(buffer, 18);
					src.CanbusGroupAddr = BitConverter.ToUInt32(buffer, 22);

					src.MqttTxBroadcast = BitConverter.ToBoolean(buffer, 26);
					src.MqttBroadcastMode = (Enums.MqttBroadcastModes)buffer[27];

					src.CollectRxTime = rxTime;
					// The version sits in byte 8, ahead of every field, even though it is stored
					// last.
					src.SetupVers = buffer[8];
				}
			}
			else
				throw new ArgumentOutOfRangeException();
		}
	}
}
