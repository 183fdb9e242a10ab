/*
 * Decodes the 60-byte charge-setup layout into the data cache's charge-setup schema. Compared with
 * the 55-byte layout, it packs seven flags into byte 9 and adds a bypass-session pair after the
 * version byte. The two-argument Parse stamps the current local time and passes it to the
 * three-argument Parse, which does all the work and lets a caller supply its own receive time.
 * Fields are written under the schema's thisLock unless DisableRefresh is set, in which case
 * nothing changes. A wrong length raises ArgumentOutOfRangeException, and any decoding failure is
 * rethrown as ArgumentException wrapping the original.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Schema;
    using Types;
    using Types.Enums;
    using Interfaces;

    /// <summary>
    /// Message that provides the Charge Controller setup parameters, in new format,
    /// which is transmitted when SetupVers byte is >= 3.
    /// Length of this new format message is 60 Bytes.
    /// </summary>
    /// <remarks>Decoded in CCCV FSMs.</remarks>
    public class MsgControlChargeSetup_03
    {
        internal const MsgTypes MsgType = MsgTypes.ChargeSetupInfo_03;

        /// <summary>
        /// Parse requires exactly this length; bytes 55 to 59 hold the fields this layout adds
        /// after the version byte.
        /// </summary>
        internal const int MsgLength = 60;

        /// <summary>
        /// Handle GS 0x199 message packets, store parsed result into <b>data</b>.
        /// </summary>
        /// <param name="buffer">60 Bytes of message.</param>
        /// <param name="data">Overall model for TCP Gateway.Connection instance.</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            // The time is taken before any check, so it is the call time even when the buffer is
            // later rejected or the refresh is skipped.
            DateTime dt = DateTime.Now;
            Parse(buffer, data, dt);
        }

        /// <summary>
        /// rxTime becomes CollectRxTime only on a successful decode; a null buffer, a wrong length
        /// or a set DisableRefresh leaves the previous time in place.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
                throw new ArgumentNullException();
            if (buffer.Length == MsgLength)
            {
                ControlChargeSetupSchema ccs = data.ControlChargeSetup;
                
                // Read outside the lock; returning here updates nothing and raises no error.
                if (ccs.DisableRefresh) // too frequent, skip occassionally
                    return;
                
                lock (ccs.thisLock)
                {
                    try
                    {
                        // ver 1/2
                        ccs.ControlMode = (ControlChargeModes)buffer[8];
                        // Byte 9 packs seven flags at bit positions Zero through Six. The 55-byte
                        // layout keeps a single boolean at this offset instead.
                        ccs.AllowLimPowerStage           = MsgConverter.ToBit(buffer, 9, BitPosition.Zero);
                        ccs.PauseWhenCriticalOff         = MsgConverter.ToBit(buffer, 9, BitPosition.One);
                        ccs.IgnoreBypassRelief           = MsgConverter.ToBit(buffer, 9, BitPosition.Two);
                        ccs.RemoteAmpOffUseNonZero       = MsgConverter.ToBit(buffer, 9, BitPosition.Three);
                        ccs.RemoteAmpOffUseNormal        = MsgConverter.ToBit(buffer, 9, BitPosition.Four);
                        ccs.RemoteVoltUseDynamic         = MsgConverter.ToBit(buffer, 9, BitPosition.Five);
                        ccs.AllowBypassCellVolt          = MsgConverter.ToBit(buffer, 9, BitPosition.Six);
                        /* bit 7 is reserved */
                        ccs.AllowBypassLimPower = BitConverter.ToBoolean(buffer, 10);
                        ccs.AllowBypassComplete = BitConverter.ToBoolean(buffer, 11);
                        ccs.InitalBypassAmp = MsgConverter.ToAmpFromMilli(buffer, 12);
                        ccs.FinalBypassAmp  = MsgConverter.ToAmpFromMilli(buffer, 14);
                        ccs.MonitorCellTempLo = BitConverter.ToBoolean(buffer, 16);
                        ccs.MonitorCellTempHi = BitConverter.ToBoolean(buffer, 17);
                        ccs.CellTempLo        = MsgConverter.ToCelcius(buffer, 18);
                        ccs.CellTempHi        = MsgConverter.ToCelcius(buffer, 19);
                        ccs.MonitorAmbientLo = BitConverter.ToBoolean(buffer, 20);
                        ccs.MonitorAmbientHi = BitConverter.ToBoolean(buffer, 21);
                        ccs.AmbientTempLo    = MsgConverter.ToCelcius(buffer, 22);
                        ccs.AmbientTempHi    = MsgConverter.ToCelcius(buffer, 23);
                        ccs.MonitorSupplyHi = BitConverter.ToBoolean(buffer, 24);
                        ccs.SupplyVoltHi     = MsgConverter.ToSupplyV(buffer, 25);
                        ccs.SupplyVoltResume = MsgConverter.ToSupplyV(buffer, 27);
                        ccs.MonitorCellVoltHi = BitConverter.ToBoolean(buffer, 29);
                        ccs.CellVoltHi        = MsgConverter.ToVoltFromMilli(buffer, 30);
                        ccs.CellVoltResume    = MsgConverter.ToVoltFromMilli(buffer, 32);
                        ccs.CellVoltLimPower  = MsgConverter.ToVoltFromMilli(buffer, 34);
                        ccs.MonitorShuntVoltHi = BitConverter.ToBoolean(buffer, 36);
                        ccs.ShuntVoltHi        = MsgConverter.ToShuntVolt(buffer, 37, data);
                        ccs.ShuntVoltResume    = MsgConverter.ToShuntVolt(buffer, 39, data);
                        ccs.ShuntVoltLimPower  = MsgConverter.ToShuntVolt(buffer, 41, data);
                        ccs.MonitorShuntSocHi = BitConverter.ToBoolean(buffer, 43);
                        ccs.ShuntSocHi        = MsgConverter.ToSoc(buffer, 44);
                        ccs.ShuntSocResume    = MsgConverter.ToSoc(buffer, 45);
                        // Host byte order; on a little-endian host the bytes 0x10 0x0E 0x00 0x00
                        // at 46 to 49 give 3600.
                        ccs.StopTimerInterval  = BitConverter.ToUInt32(buffer, 46);
                        ccs.StartTimerInterval = BitConverter.ToUInt32(buffer, 50);

                        // ver 2 only
                        /* bypass session value is stored as float */
                        ccs.BypassSessionLo = (decimal)BitConverter.ToSingle(buffer, 55);
                        // The last byte, 59; any nonzero value gives true.
                        ccs.AllowBypassSession = BitConverter.ToBoolean(buffer, 59);
                        // Copies the value just decoded from bytes 32 and 33, so it must stay
                        // after that assignment.
                        ccs.CompleteResumeCellVolt = ccs.CellVoltResume;
                        // Neither charge layout carries these three fields, so they get the same
                        // constants as in the 55-byte decoder on every decode.
                        ccs.InitalBypassVolt = 0;
                        ccs.CompleteResumeMinInterval = 300;
                        ccs.CompleteResumeShuntSoc = 0;
                        ccs.CollectRxTime = rxTime;
                        
                        // ver 1/2/3
                        ccs.SetupVers = buffer[54];
                        return;
                    }
                    catch (Exception ex)
                    {
                        // The original exception becomes the inner exception, and fields set
                        // before the failing line keep their new values.
                        throw new ArgumentException(nameof(MsgControlChargeSetup), ex);
                    }
                }
            }
            throw new ArgumentOutOfRangeException();
        }
    }
}
