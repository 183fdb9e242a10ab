/*
 * Decodes a fixed 49-byte discharge control setup message into data.ControlDischargeSetup. It
 * follows the same pattern as the charge setup parser, but with low-side thresholds. It reads the
 * mode, packed option bits, and temperature, supply, cell voltage, shunt voltage and ShuntSoc
 * limits with their resume points, plus two timers. All assignments run under the record's
 * thisLock, inside a try that wraps any failure in an ArgumentException named after the class.
 */
using System;
using static Garlelio.Core.ToolkitBase.Data.Types.MsgConverter;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
	public class MsgControlDischargeSetup
	{
		internal const MsgTypes MsgType = MsgTypes.DischgSetupInfo;
		internal const int MsgLength = 49;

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
				var src = data.ControlDischargeSetup;

				// A set flag drops the message before the lock is taken, so the stored setup keeps
				// its values.
				if (src.DisableRefresh)
					return;

				lock (src.thisLock)
				{
					try
					{
						src.ControlMode = (Enums.ControlDischgModes)buffer[8];
						// Only bits 0, 1 and 3 of byte 9 are read here.
						src.AllowLimPowerStage = ToBit(buffer, 9, Enums.BitPosition.Zero);
						src.PauseWhenCriticalOff = ToBit(buffer, 9, Enums.BitPosition.One);
						src.RemoteAmpOffUseNonZero = ToBit(buffer, 9, Enums.BitPosition.Three);
						src.MonitorCellTempLo = BitConverter.ToBoolean(buffer, 10);
						src.MonitorCellTempHi = BitConverter.ToBoolean(buffer, 11);
						src.CellTempLo = ToCelcius(buffer, 12);
						src.CellTempHi = ToCelcius(buffer, 13);
						src.MonitorAmbientLo = BitConverter.ToBoolean(buffer, 14);
						src.MonitorAmbientHi = BitConverter.ToBoolean(buffer, 15);
						src.AmbientTempLo = ToCelcius(buffer, 16);
						src.AmbientTempHi = ToCelcius(buffer, 17);
						src.MonitorSupplyLo = BitConverter.ToBoolean(buffer, 18);
						// The supply low and resume points start two bytes apart, at 19 and 21.
						src.SupplyVoltLo = ToSupplyV(buffer, 19);
						src.SupplyVoltResume = ToSupplyV(buffer, 21);
						src.MonitorCellVoltLo = BitConverter.ToBoolean(buffer, 23);
						src.CellVoltLo = ToVoltFromMilli(buffer, 24);
						src.CellVoltResume = ToVoltFromMilli(buffer, 26);
						src.CellVoltLimPower = ToVoltFromMilli(buffer, 28);
						src.MonitorShuntVoltLo = BitConverter.ToBoolean(buffer, 30);
						// ToShuntVolt also receives the cache, unlike the cell voltage converter
						// used just above.
						src.ShuntVoltLo = ToShuntVolt(buffer, 31, data);
						src.ShuntVoltResume = ToShuntVolt(buffer, 33, data);
						src.ShuntVoltLimPower = ToShuntVolt(buffer, 35, data);
						src.MonitorShuntSocLo = BitConverter.ToBoolean(buffer, 37);
						src.ShuntSocLo = ToSoc(buffer, 38);
						src.ShuntSocResume = ToSoc(buffer, 39);
						// The timers occupy 40–43 and 44–47, leaving byte 48, the last of the 49,
						// for the setup version.
						src.StopTimerInterval = BitConverter.ToUInt32(buffer, 40);
						src.StartTimerInterval = BitConverter.ToUInt32(buffer, 44);

						src.CollectRxTime = rxTime;
						src.SetupVers = buffer[48];
					}
					catch (Exception e)
					{
						// The class name becomes the message and the original error becomes the
						// inner exception.
						throw new ArgumentException(nameof(MsgControlDischargeSetup), e);
					}
				}
			}
			else
				throw new ArgumentOutOfRangeException();
		}
	}
}
