/*
 * Decodes one fixed-size daily-session payload into the cache's DailySession schema. Parse checks
 * that the buffer is non-null and exactly MsgLength bytes long. Holding the schema's lock, it
 * copies each field from a fixed offset from byte 8 onward, stamps the receive time and computes a
 * CRC over that same payload region. Failures during decoding reach the caller as
 * ArgumentException, with the original exception inside.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;

    using Garlelio.Core.ToolkitBase.Data.Types.Enums;

    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Represents the message by which the <see cref="IAutomation"/>
    /// metrics and aggregations are perpetuated by the device to the endpoint
    /// via a telemetry connection.
    /// </summary>
    /// <exclude/>
    public class MsgDailySession_01
    {
        #region Fields

        /// <summary>
        /// The specification
        /// </summary>
        /// <summary-ja>仕様</summary-ja>
        internal const MsgTypes MsgType = MsgTypes.DailySessionInfo_01;
        /// <summary>
        /// Must match the offsets read: the last field is a 4-byte single at 57, ending at byte 60,
        /// so 61 bytes leaves nothing over or short.
        /// </summary>
        internal const int MsgLength = 61;

        #endregion

        /// <summary>
        ///Parses the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="data">The data.</param>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            // A null buffer is rejected before the try block, so it reaches the caller as
            // ArgumentNullException rather than being wrapped.
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Only an exact length match is decoded; any other length goes to
            // ArgumentOutOfRangeException without touching the cache.
            if (buffer.Length == MsgLength)
            {
                try
                {
                    // A null data argument fails here inside the try, so it also comes out as the
                    // wrapped ArgumentException.
                    DailySessionSchema target = data.DailySession;
                    // Fields are written under the schema's lock so readers using the same lock
                    // see one session together; an exception partway leaves earlier fields already
                    // updated.
                    lock (target.thisLock)
                    {
                        target.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 8);
                        target.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 10);
                        target.MinSupplyVolt = MsgConverter.ToSupplyV(buffer, 12);
                        target.MaxSupplyVolt = MsgConverter.ToSupplyV(buffer, 14);
                        target.MinReportedTemp = MsgConverter.ToCelcius(buffer, 16);
                        target.MaxReportedTemp = MsgConverter.ToCelcius(buffer, 17);
                        // The shunt voltage and shunt current conversions are passed the cache as
                        // well as the buffer and offset.
                        target.MinShuntVolt = MsgConverter.ToShuntVolt(buffer, 18, data);
                        target.MaxShuntVolt = MsgConverter.ToShuntVolt(buffer, 20, data);
                        target.MinShuntSoc = MsgConverter.ToSoc(buffer, 22);
                        target.MaxShuntSoc = MsgConverter.ToSoc(buffer, 23);
                        // Two tables of eight one-byte values are copied raw with no scaling:
                        // thermal bands from bytes 24-31 and state-of-charge bands from bytes
                        // 32-39.
                        target.ThermalBandElapsed[0] = buffer[24];
                        target.ThermalBandElapsed[1] = buffer[25];
                        target.ThermalBandElapsed[2] = buffer[26];
                        target.ThermalBandElapsed[3] = buffer[27];
                        target.ThermalBandElapsed[4] = buffer[28];
                        target.ThermalBandElapsed[5] = buffer[29];
                        target.ThermalBandElapsed[6] = buffer[30];
                        target.ThermalBandElapsed[7] = buffer[31];
                        target.SocBandElapsed[0] = buffer[32];
                        target.SocBandElapsed[1] = buffer[33];
                        target.SocBandElapsed[2] = buffer[34];
                        target.SocBandElapsed[3] = buffer[35];
                        target.SocBandElapsed[4] = buffer[36];
                        target.SocBandElapsed[5] = buffer[37];
                        target.SocBandElapsed[6] = buffer[38];
                        target.SocBandElapsed[7] = buffer[39];
                        target.ShuntPeakCharge = MsgConverter.ToShuntAmp(buffer, 40, data);
                        target.ShuntPeakDischg = MsgConverter.ToShuntAmp(buffer, 42, data);
                        target.CriticalEvents = buffer[44];
                        target.StartTime = MsgConverter.ToDateTime(buffer, 45);
                        target.FinishTime = MsgConverter.ToDateTime(buffer, 49);
                        // BitConverter reads host byte order; the float-to-decimal cast throws
                        // OverflowException for NaN, infinity or out-of-range values, which the
                        // catch wraps.
                        target.CumulShuntAhCharge = (decimal)BitConverter.ToSingle(buffer, 53);
                        target.CumulShuntAhDischg = (decimal)BitConverter.ToSingle(buffer, 57);

                        // Not supplied by hardware
                        target.CumulShuntkWhCharge = 0.0M;
                        target.CumulShuntkWhDischg = 0.0M;

                        // Collection tracking
                        target.CollectRxTime = DateTime.Now;

                        // 28MAY2023 Additional CRC bytes for integrity check
                        target.PayloadCRC16 = MsgConverter.ToPayloadCRC16(buffer, 8, MsgLength - 8);
                    }
                }
                catch (Exception e)
                {
                    // The type name becomes the message text and the caught exception the
                    // InnerException.
                    throw new ArgumentException(nameof(MsgDailySession_01), e);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
