/*
 * Decodes a fixed 72-byte charge control setup message into data.ControlChargeSetup. Byte 8 gives
 * the mode, and byte 9 packs seven option flags that are read bit by bit. The remaining bytes are
 * thresholds with their monitor switches, resume points, timers and bypass settings, each
 * converted through MsgConverter helpers. The whole update, including the receive time and setup
 * version, happens under the record's thisLock. Any decoding failure is rethrown as an
 * ArgumentException named after the class.
 */
using System;
using static Garlelio.Core.ToolkitBase.Data.Types.MsgConverter;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
	public class MsgControlChargeSetup
	{
		internal const MsgTypes MsgType = MsgTypes.ChargeSetupInfo;
		internal const int MsgLength = 72;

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
				var src = data.ControlChargeSetup;

				// This is checked before the lock is taken, and when it is set the message is
				// discarded and the record keeps its current values.
				if (src.DisableRefresh)
					return;

				lock (src.thisLock)
				{
					try
					{
						src.ControlMode = (Enums.ControlChargeModes)buffer[8];
						// Bits 0 through 6 of byte 9 each map to one flag, and bit 7 is not read.
						src.AllowLimPowerStage = ToBit(buffer, 9, Enums.BitPosition.Zero);
						src.PauseWhenCriticalOff = ToBit(buffer, 9, Enums.BitPosition.One);
						src.IgnoreBypassRelief = ToBit(buffer, 9, Enums.BitPosition.Two);
						src.RemoteAmpOffUseNonZero = ToBit(buffer, 9, Enums.BitPosition.Three);
						src.RemoteAmpOffUseNormal = ToBit(buffer, 9, Enums.BitPosition.Four);
						src.RemoteVoltUseDynamic = ToBit(buffer, 9, Enums.BitPosition.Five);
						src.AllowBypassCellVolt = ToBit(buffer, 9, Enums.BitPosition.Six);
						// These are whole boolean bytes, so any non-zero value reads as true.
						src.AllowBypassLimPower = BitConverter.ToBoolean(buffer, 10);
						src.AllowBypassComplete = BitConverter.ToBoolean(buffer, 11);
						src.InitalBypassAmp = ToAmpFromMilli(buffer, 12);
						src.FinalBypassAmp = ToAmpFromMilli(buffer, 14);
						src.MonitorCellTempLo = BitConverter.ToBoolean(buffer, 16);
						src.MonitorCellTempHi = BitConverter.ToBoolean(buffer, 17);
						src.CellTempLo = ToCelcius(buffer, 18);
						src.CellTempHi = ToCelcius(buffer, 19);
						src.MonitorAmbientLo = BitConverter.ToBoolean(buffer, 20);
						src.MonitorAmbientHi = BitConverter.ToBoolean(buffer, 21);
						src.AmbientTempLo = ToCelcius(buffer, 22);
						src.AmbientTempHi = ToCelcius(buffer, 23);
						src.MonitorSupplyHi = BitConverter.ToBoolean(buffer, 24);
						src.SupplyVoltHi = ToSupplyV(buffer, 25);
						src.SupplyVoltResume = ToSupplyV(buffer, 27);
						src.MonitorCellVoltHi = BitConverter.ToBoolean(buffer, 29);
						src.CellVoltHi = ToVoltFromMilli(buffer, 30);
						src.CellVoltResume = ToVoltFromMilli(buffer, 32);
						src.CellVoltLimPower = ToVoltFromMilli(buffer, 34);
						src.MonitorShuntVoltHi = BitConverter.ToBoolean(buffer, 36);
						// ToShuntVolt is handed the cache as well as the bytes, unlike the plain
						// voltage and temperature converters.
						src.ShuntVoltHi = ToShuntVolt(buffer, 37, data);
						src.ShuntVoltResume = ToShuntVolt(buffer, 39, data);
						src.ShuntVoltLimPower = ToShuntVolt(buffer, 41, data);
						src.MonitorShuntSocHi = BitConverter.ToBoolean(buffer, 43);
						src.ShuntSocHi = ToSoc(buffer, 44);
						src.ShuntSocResume = ToSoc(buffer, 45);
						// The timers take four bytes each, at 46–49 and 50–53, which leaves byte
						// 54 for the setup version read below.
						src.StopTimerInterval = BitConverter.ToUInt32(buffer, 46);
						src.StartTimerInterval = BitConverter.ToUInt32(buffer, 50);
						// The four-byte float at 55–58 is converted to decimal.
						src.BypassSessionLo = (decimal)BitConverter.ToSingle(buffer, 55);
						src.AllowBypassSession = BitConverter.ToBoolean(buffer, 59);
						src.CompleteResumeCellVolt = ToVoltFromMilli(buffer, 60);
						src.InitalBypassVolt = ToVoltFromMilli(buffer, 62);
						src.CompleteResumeMinInterval = BitConverter.ToInt16(buffer, 64);
						src.CompleteResumeShuntSoc = ToSoc(buffer, 66);

						src.CollectRxTime = rxTime;
						// Byte 54 lies between the timers and the float, not at the end of the
						// message.
						src.SetupVers = buffer[54];
					}
					catch (Exception e)
					{
						// The original error is kept as the inner exception.
						throw new ArgumentException(nameof(MsgControlChargeSetup), e);
					}
				}
			}
			else
				throw new ArgumentOutOfRangeException();
		}
	}
}
