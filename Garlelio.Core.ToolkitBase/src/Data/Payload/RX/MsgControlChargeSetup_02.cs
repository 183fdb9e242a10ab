/*
 * Decodes a 55-byte charge-setup message into the charge-setup schema held by the data cache.
 * Fields this layout lacks get fixed values, so the schema holds the same set of fields as after a
 * 60-byte decode. Parse checks the buffer and skips the update when DisableRefresh is set.
 * Otherwise it writes each field under the schema's thisLock, reading fixed offsets from byte 8
 * through byte 54. A wrong length raises ArgumentOutOfRangeException, and a failure while decoding
 * is rethrown as ArgumentException with the original as the inner exception.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Schema;
    using Types;
    using Types.Enums;
    using Interfaces;

    /// <summary>
    /// Message that provides the Charge Controller setup parameters, in OLD format,
    /// which was transmitted when SetupVers byte is &lt; 3.
    /// Length of this old format message is 55 Bytes.
    /// </summary>
    /// <remarks>Decoded in CCCV FSMs.</remarks>
    public class MsgControlChargeSetup_02
    {
        internal const MsgTypes MsgType = MsgTypes.ChargeSetupInfo_02;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
                throw new ArgumentNullException();
            // Only an exact length of 55 is decoded; any other length, including an empty array,
            // skips the block and reaches the ArgumentOutOfRangeException at the end.
            if (buffer.Length == 55)
            {
                ControlChargeSetupSchema ccs = data.ControlChargeSetup;
                // The flag is read before the lock is taken, and returning here leaves every
                // schema field, CollectRxTime included, unchanged and raises no error.
                if (ccs.DisableRefresh)
                    return;
                lock (ccs.thisLock)
                {
                    try
                    {
                        // ver 1/2
                        ccs.ControlMode = (ControlChargeModes)buffer[8];
                        // BitConverter.ToBoolean treats any nonzero byte as true, so 0x01 and 0x02
                        // both give true and only 0x00 gives false.
                        ccs.AllowLimPowerStage = BitConverter.ToBoolean(buffer, 9);
                        ccs.AllowBypassLimPower = BitConverter.ToBoolean(buffer, 10);
                        ccs.AllowBypassComplete = BitConverter.ToBoolean(buffer, 11);
                        ccs.InitalBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 12);
                        ccs.FinalBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 14);
                        ccs.MonitorCellTempLo = BitConverter.ToBoolean(buffer, 16);
                        ccs.MonitorCellTempHi = BitConverter.ToBoolean(buffer, 17);
                        ccs.CellTempLo = MsgConverter.ToCelcius(buffer, 18);
                        ccs.CellTempHi = MsgConverter.ToCelcius(buffer, 19);
                        ccs.MonitorAmbientLo = BitConverter.ToBoolean(buffer, 20);
                        ccs.MonitorAmbientHi = BitConverter.ToBoolean(buffer, 21);
                        ccs.AmbientTempLo = MsgConverter.ToCelcius(buffer, 22);
                        ccs.AmbientTempHi = MsgConverter.ToCelcius(buffer, 23);
                        ccs.MonitorSupplyHi = BitConverter.ToBoolean(buffer, 24);
                        ccs.SupplyVoltHi = MsgConverter.ToSupplyV(buffer, 25);
                        ccs.SupplyVoltResume = MsgConverter.ToSupplyV(buffer, 27);
                        ccs.MonitorCellVoltHi = BitConverter.ToBoolean(buffer, 29);
                        ccs.CellVoltHi = MsgConverter.ToVoltFromMilli(buffer, 30);
                        ccs.CellVoltResume = MsgConverter.ToVoltFromMilli(buffer, 32);
                        ccs.CellVoltLimPower = MsgConverter.ToVoltFromMilli(buffer, 34);
                        ccs.MonitorShuntVoltHi = BitConverter.ToBoolean(buffer, 36);
                        ccs.ShuntVoltHi = MsgConverter.ToShuntVolt(buffer, 37, data);
                        ccs.ShuntVoltResume = MsgConverter.ToShuntVolt(buffer, 39, data);
                        ccs.ShuntVoltLimPower = MsgConverter.ToShuntVolt(buffer, 41, data);
                        ccs.MonitorShuntSocHi = BitConverter.ToBoolean(buffer, 43);
                        ccs.ShuntSocHi = MsgConverter.ToSoc(buffer, 44);
                        ccs.ShuntSocResume = MsgConverter.ToSoc(buffer, 45);
                        // Reads bytes 46 to 49 in host byte order; on a little-endian host the
                        // bytes 0x2C 0x01 0x00 0x00 give 300.
                        ccs.StopTimerInterval = BitConverter.ToUInt32(buffer, 46);
                        ccs.StartTimerInterval = BitConverter.ToUInt32(buffer, 50);

                        // ver 2 only
                        ccs.BypassSessionLo = 0;
                        // This layout carries no bypass-session data, so these fields are reset to
                        // constants on every decode rather than kept from an earlier message.
                        ccs.AllowBypassSession = false;
                        // Copies the value decoded from bytes 32 and 33 above, so this line must
                        // stay after that assignment.
                        ccs.CompleteResumeCellVolt = ccs.CellVoltResume;
                        ccs.InitalBypassVolt = 0;
                        ccs.CompleteResumeMinInterval = 300;
                        ccs.CompleteResumeShuntSoc = 0;
                        ccs.CollectRxTime = DateTime.Now;


                        // ver 1/2/3
                        ccs.SetupVers = buffer[54];
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Fields assigned before the failing line keep their new values; only the
                        // exception type changes.
                        throw new ArgumentException(nameof(MsgControlChargeSetup_02), ex);
                    }
                }
            }
            throw new ArgumentOutOfRangeException();
        }
    }
}
