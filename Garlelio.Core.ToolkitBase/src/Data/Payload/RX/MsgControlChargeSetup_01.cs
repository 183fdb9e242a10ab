/*
 * Decodes a 54-byte charge control setup reply into the cache's ControlChargeSetupSchema. After
 * the null, length and DisableRefresh checks, it decodes under the schema lock the control mode,
 * the monitor flags with their thresholds, the shunt and SOC limits, and two timer intervals.
 * Fields this layout lacks get fixed values. One of them, CompleteResumeCellVolt, copies the
 * freshly decoded CellVoltResume. Decode errors inside the lock are rethrown as an
 * ArgumentException, while a wrong length throws ArgumentOutOfRangeException.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgControlChargeSetup_01
    {
        #region **METHODS
        internal const MsgTypes MsgType = MsgTypes.ChargeSetupInfo_01;

        public static void Parse(byte[] buffer, Interfaces.IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // The length is fixed at 54. The second UInt32 timer at offset 50 fills bytes 50 to
            // 53, which is the final index.
            if (buffer.Length == 54)
            {
                ControlChargeSetupSchema schema = data.ControlChargeSetup;
                // A disabled schema returns before the lock and keeps all values and its
                // CollectRxTime.
                if (schema.DisableRefresh)
                {
                    return;
                }

                lock (schema.thisLock)
                {
                    // The try sits inside the lock, so a decode failure still releases the lock as
                    // the exception leaves the block, with the fields before the failure already
                    // written.
                    try
                    {
                        schema.ControlMode = (Enums.ControlChargeModes)buffer[8];
                        schema.AllowLimPowerStage = BitConverter.ToBoolean(buffer, 9);
                        schema.AllowBypassLimPower = BitConverter.ToBoolean(buffer, 10);
                        schema.AllowBypassComplete = BitConverter.ToBoolean(buffer, 11);

                        // The initial and final bypass currents sit two bytes apart at 12 and 14.
                        // The flags at 16 and 17 follow them.
                        schema.InitalBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 12);
                        schema.FinalBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 14);

                        schema.MonitorCellTempLo = BitConverter.ToBoolean(buffer, 16);
                        schema.MonitorCellTempHi = BitConverter.ToBoolean(buffer, 17);
                        schema.CellTempLo = MsgConverter.ToCelcius(buffer, 18);
                        schema.CellTempHi = MsgConverter.ToCelcius(buffer, 19);

                        schema.MonitorAmbientLo = BitConverter.ToBoolean(buffer, 20);
                        schema.MonitorAmbientHi = BitConverter.ToBoolean(buffer, 21);
                        schema.AmbientTempLo = MsgConverter.ToCelcius(buffer, 22);
                        schema.AmbientTempHi = MsgConverter.ToCelcius(buffer, 23);

                        schema.MonitorSupplyHi = BitConverter.ToBoolean(buffer, 24);
                        // The supply thresholds are placed two bytes apart (25 and 27), and the
                        // next flag starts at 29.
                        schema.SupplyVoltHi = MsgConverter.ToSupplyV(buffer, 25);
                        schema.SupplyVoltResume = MsgConverter.ToSupplyV(buffer, 27);

                        schema.MonitorCellVoltHi = BitConverter.ToBoolean(buffer, 29);
                        schema.CellVoltHi = MsgConverter.ToVoltFromMilli(buffer, 30);
                        schema.CellVoltResume = MsgConverter.ToVoltFromMilli(buffer, 32);
                        schema.CellVoltLimPower = MsgConverter.ToVoltFromMilli(buffer, 34);

                        schema.MonitorShuntVoltHi = BitConverter.ToBoolean(buffer, 36);
                        // The shunt voltage conversions are also handed the cache. Their three
                        // values are two bytes apart at 37, 39 and 41.
                        schema.ShuntVoltHi = MsgConverter.ToShuntVolt(buffer, 37, data);
                        schema.ShuntVoltResume = MsgConverter.ToShuntVolt(buffer, 39, data);
                        schema.ShuntVoltLimPower = MsgConverter.ToShuntVolt(buffer, 41, data);

                        schema.MonitorShuntSocHi = BitConverter.ToBoolean(buffer, 43);
                        // The SOC limits are single bytes at 44 and 45, decoded as SOC.
                        schema.ShuntSocHi = MsgConverter.ToSoc(buffer, 44);
                        schema.ShuntSocResume = MsgConverter.ToSoc(buffer, 45);

                        // Both intervals are UInt32 values read in the machine's byte order, at
                        // bytes 46 to 49 and 50 to 53.
                        schema.StopTimerInterval = BitConverter.ToUInt32(buffer, 46);
                        schema.StartTimerInterval = BitConverter.ToUInt32(buffer, 50);

                        schema.SetupVers = 0;
                        schema.BypassSessionLo = 0;
                        schema.AllowBypassSession = false;//Error message => "This version doesn't support this setting";
                        // This copy must stay below the CellVoltResume assignment. Otherwise it
                        // would take the value left from the previous message.
                        schema.CompleteResumeCellVolt = schema.CellVoltResume;
                        schema.InitalBypassVolt = 0;
                        // This is a fixed value for a setting that this layout does not carry, as
                        // are the other zero and false assignments around it.
                        schema.CompleteResumeMinInterval = 300;
                        schema.CompleteResumeShuntSoc = 0;
                        // The timestamp is written only after all fields decode, so a failed
                        // decode leaves the previous time in place.
                        schema.CollectRxTime = DateTime.Now;
                    }
                    catch (Exception ex)
                    {
                        // The class name becomes the message, and the original exception is kept
                        // as the inner exception.
                        throw new ArgumentException(typeof(MsgControlChargeSetup_01).Name, ex);
                    }
                }
            }
            else
            {
                // This is thrown outside the try, so a wrong length reaches the caller unwrapped.
                throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
