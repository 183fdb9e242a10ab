/*
 * Decodes a 50-byte fast-status payload into supply readings on SystemStatus and into the live
 * shunt measurements. The shunt measurements cover volts, amps, power, state of charge, SoC flags
 * and remaining-capacity estimates. The two objects are updated in separate, unnested lock blocks.
 * Each block ends with its own receive-time stamp. Any failure after validation is rethrown as an
 * ArgumentException.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public partial class MsgStatusFast
    {
        internal const MsgTypes MsgType = MsgTypes.StatusFastInfo;
        /// <summary>
        /// Only a buffer of exactly this length is accepted, so every index read below is known to
        /// fall inside the buffer.
        /// </summary>
        internal const int MsgLength = 50;

        /// <summary>
        /// Uses the local clock as the receive time. The overload below takes the time explicitly.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static void Parse(byte[] buffer, IDataCache data)
        {
            var rxTime = DateTime.Now;
            Parse(buffer, data, rxTime);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer is null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length != MsgLength)
            {
                throw new ArgumentOutOfRangeException();
            }

            // The null and length checks sit outside the try, so their exceptions propagate
            // unchanged. Anything thrown inside is wrapped in an ArgumentException whose message
            // is the class name, with the original kept as the inner exception. Any block already
            // finished keeps its new values.
            try
            {
                var sys = data.SystemStatus;
                var shunt = data.ShuntStatus;

                lock (sys.thisLock)
                {
                    sys.SupplyVolt = MsgConverter.ToSupplyV(buffer, MsgIndex.SupplyVoltV);
                    sys.AmbientTemp = MsgConverter.ToCelcius(buffer, MsgIndex.SupplyTempC);
                    // SystemStatus is stamped only once the supply voltage and ambient temperature
                    // are written.
                    sys.CollectRxTime = rxTime;
                }

                lock (shunt.thisLock)
                {
                    shunt.Celcius = MsgConverter.ToCelcius(buffer, MsgIndex.ShuntTempC);

                    shunt.Volt = MsgConverter.ToShuntVolt(buffer, MsgIndex.ShuntMainV, data);
                    // The four-byte float is converted to decimal and then divided by 1000, so a
                    // raw 12500.0 gives 12.5. Convert.ToDecimal throws OverflowException for NaN,
                    // infinity or values beyond decimal range, and the catch wraps that exception.
                    shunt.Amp = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntCurrLo)) / 1000;
                    shunt.PowerVA = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntPowerLo));

                    shunt.SoC = MsgConverter.ToSoc(buffer, MsgIndex.ShuntSocPct);
                    // Bits 0 to 3 of one flag byte are read. A flag byte of 0x04 sets only
                    // HasShuntLoSocRecal.
                    shunt.HasShuntSocCountLo = MsgConverter.ToBit(buffer, MsgIndex.ShuntSocFlags, BitPosition.Zero);
                    shunt.HasShuntSocCountHi = MsgConverter.ToBit(buffer, MsgIndex.ShuntSocFlags, BitPosition.One);
                    shunt.HasShuntLoSocRecal = MsgConverter.ToBit(buffer, MsgIndex.ShuntSocFlags, BitPosition.Two);
                    shunt.HasShuntHiSocRecal = MsgConverter.ToBit(buffer, MsgIndex.ShuntSocFlags, BitPosition.Three);

                    // This is derived rather than read: it is true only when neither recalibration
                    // bit is set. A flag byte of 0x04 makes it false, while 0x03 leaves it true.
                    shunt.HasShuntOkSocRange = !shunt.HasShuntLoSocRecal && !shunt.HasShuntHiSocRecal;

                    // if msg length is 50 
                    shunt.NomCapacityToFull = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntRemainULo));
                    shunt.NomCapacityToEmpty = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntRemainELo));
                    // Convert.ToUInt16 on a value that is already a ushort returns it unchanged.
                    shunt.EstDurationToFullmins = Convert.ToUInt16(BitConverter.ToUInt16(buffer, MsgIndex.ShuntFmins));
                    shunt.EstDurationToEmptymins = Convert.ToUInt16(BitConverter.ToUInt16(buffer, MsgIndex.ShuntEmins));
                    shunt.RecentCharge_mAhAvg = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntAvgChgLo));
                    shunt.RecentDischg_mAhAvg = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntAvgDischgLo));
                    shunt.RecentNett_mAh = Convert.ToDecimal(BitConverter.ToSingle(buffer, MsgIndex.ShuntNetLo));
                    // The shunt object is stamped through CollectRxTime1, the last write inside
                    // the shunt lock.
                    shunt.CollectRxTime1 = rxTime;


                }
            }
            catch (Exception e)
            {
                throw new ArgumentException(nameof(MsgStatusFast), e);
            }




        }
    }

}
