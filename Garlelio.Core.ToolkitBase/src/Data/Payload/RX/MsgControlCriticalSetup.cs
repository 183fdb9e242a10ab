/*
 * Decodes a fixed 75-byte critical control setup message into data.ControlCriticalSetup. It covers
 * the mode and recovery options, plus low and high limits with monitor switches for cell voltage,
 * cell temperature, supply voltage, ambient temperature and shunt voltage. It also reads shunt
 * peak currents with ToCrate values, four timers, a packed byte of option flags and the recovery
 * limits. Every field is written under the record's thisLock, and there is no try block, so
 * exceptions from the reads are not wrapped.
 */
using System;
using static Garlelio.Core.ToolkitBase.Data.Types.MsgConverter;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
	public class MsgControlCriticalSetup
	{
		internal const MsgTypes MsgType = MsgTypes.CriticalSetupInfo;
		internal const int MsgLength = 75;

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
				var src = data.ControlCriticalSetup;

				// When refresh is disabled the message is dropped before locking, leaving every
				// stored setting unchanged.
				if (src.DisableRefresh)
					return;

				lock (src.thisLock)
				{
					src.ControlMode = (Enums.ControlModes)buffer[8];
					src.AutoRecovery = BitConverter.ToBoolean(buffer, 9);
					src.IgnoreCellsOverdue = BitConverter.ToBoolean(buffer, 10);
					src.MonitorCellVoltLo = BitConverter.ToBoolean(buffer, 11);
					src.MonitorCellVoltHi = BitConverter.ToBoolean(buffer, 12);
					src.CellVoltLo = ToVoltFromMilli(buffer, 13);
					src.CellVoltHi = ToVoltFromMilli(buffer, 15);
					src.MonitorCellTempLo = BitConverter.ToBoolean(buffer, 17);
					src.MonitorCellTempHi = BitConverter.ToBoolean(buffer, 18);
					src.CellTempLo = ToCelcius(buffer, 19);
					src.CellTempHi = ToCelcius(buffer, 20);
					src.MonitorSupplyLo = BitConverter.ToBoolean(buffer, 21);
					src.MonitorSupplyHi = BitConverter.ToBoolean(buffer, 22);
					src.SupplyVoltLo = ToSupplyV(buffer, 23);
					src.SupplyVoltHi = ToSupplyV(buffer, 25);
					src.MonitorAmbientLo = BitConverter.ToBoolean(buffer, 27);
					src.MonitorAmbientHi = BitConverter.ToBoolean(buffer, 28);
					src.AmbientTempLo = ToCelcius(buffer, 29);
					src.AmbientTempHi = ToCelcius(buffer, 30);
					src.MonitorShuntVoltLo = BitConverter.ToBoolean(buffer, 31);
					src.MonitorShuntVoltHi = BitConverter.ToBoolean(buffer, 32);
					src.MonitorShuntVoltLoIdle = BitConverter.ToBoolean(buffer, 33);
					src.ShuntVoltLo = ToShuntVolt(buffer, 34, data);
					src.ShuntVoltHi = ToShuntVolt(buffer, 36, data);
					src.ShuntVoltLoIdle = ToShuntVolt(buffer, 38, data);
					src.MonitorShuntPeakCharge = BitConverter.ToBoolean(buffer, 40);
					// The peak charge current at 41 pairs with its ToCrate value at 43, and the
					// discharge pair follows at 46 and 48.
					src.ShuntPeakCharge = ToShuntAmp(buffer, 41, data);
					src.ShuntCrateCharge = ToCrate(buffer, 43);
					src.MonitorShuntPeakDischg = BitConverter.ToBoolean(buffer, 45);
					src.ShuntPeakDischg = ToShuntAmp(buffer, 46, data);
					src.ShuntCrateDischg = ToCrate(buffer, 48);
					// Four 32-bit timers fill bytes 50 to 65 in the machine's byte order.
					src.StopTimerInterval = BitConverter.ToUInt32(buffer, 50);
					src.StartTimerInterval = BitConverter.ToUInt32(buffer, 54);
					src.TimeoutManualOverride = BitConverter.ToUInt32(buffer, 58);
					src.PrechargeTimeInterval = BitConverter.ToUInt32(buffer, 62);
					src.IgnoreShuntOverdue = BitConverter.ToBoolean(buffer, 66);
					// Byte 67 packs six flags in bits 0 to 5, and bits 6 and 7 are not read.
					src.MonitorRemoteOverdue = ToBit(buffer, 67, Enums.BitPosition.Zero);
					src.MonitorRestart = ToBit(buffer, 67, Enums.BitPosition.One);
					src.RemoteCriticalWakeSleep = ToBit(buffer, 67, Enums.BitPosition.Two);
					src.SkipStartupPreload = ToBit(buffer, 67, Enums.BitPosition.Three);
					src.StopChgDisPriorOff = ToBit(buffer, 67, Enums.BitPosition.Four);
					src.MonitorShuntSocLo = ToBit(buffer, 67, Enums.BitPosition.Five);
					// The recovery limits reuse the shunt voltage and current converters, and each
					// of them is also given the cache.
					src.RecoverSupplyGapVolt = ToShuntVolt(buffer, 68, data);
					src.RecoverShuntChargeLimit = ToShuntAmp(buffer, 70, data);
					src.RecoverShuntDischgLimit = ToShuntAmp(buffer, 72, data);

					src.CollectRxTime = rxTime;
					// Byte 74 is the last of the 75, so here the version follows the payload.
					src.SetupVers = buffer[74];
				}
			}
			else
				throw new ArgumentOutOfRangeException();
		}
	}
}
