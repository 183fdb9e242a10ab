/*
 * Decodes a 60-byte daily-session history response into the cache's DailySessionHistory entry,
 * which each message overwrites, keyed by the UInt16 ID at byte 8. It has only the two-argument
 * form and never checks DisableRefresh. It writes every field under the entry's lock and rethrows
 * any failure as an ArgumentException named after the class.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgDailySessionHist
{
    #region Constants

    internal const MsgTypes MsgType = MsgTypes.DailySessionHistResp;
    internal const int MsgLength = 60;

    #endregion
    #region Methods

    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length != MsgLength)
        {
            throw new ArgumentOutOfRangeException();
        }

        try
        {
            var value = data.DailySessionHistory;
            lock (value.thisLock)
            {
                // The receive time is stamped first, so it advances even if a later conversion
                // throws and leaves the rest partly updated.
                value.CollectRxTime = DateTime.Now;
                value.ID = BitConverter.ToUInt16(buffer, 8);
                value.Time = MsgConverter.ToDateTime(buffer, 10);
                // Byte 15, between the event byte and the temperatures, is not read.
                value.CriticalEvents = buffer[14];
                // The field order differs from MsgDailySession: the one-byte temperature and SOC
                // pairs come before the two-byte cell, supply and shunt pairs at 20..31.
                value.MinThermal = MsgConverter.ToCelcius(buffer, 16);
                value.MaxThermal = MsgConverter.ToCelcius(buffer, 17);
                value.MinShuntSoc = MsgConverter.ToSoc(buffer, 18);
                value.MaxShuntSoc = MsgConverter.ToSoc(buffer, 19);
                value.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 20);
                value.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 22);
                value.MinSupplyVolt = MsgConverter.ToSupplyV(buffer, 24);
                value.MaxSupplyVolt = MsgConverter.ToSupplyV(buffer, 26);
                value.MinShuntVolt = MsgConverter.ToShuntVolt(buffer, 28, data);
                value.MaxShuntVolt = MsgConverter.ToShuntVolt(buffer, 30, data);
                // The band counters sit at 32..39 and 40..47 here, eight bytes later than in the
                // live daily-session message.
                value.ThermalBandElapsed[0] = buffer[32];
                value.ThermalBandElapsed[1] = buffer[33];
                value.ThermalBandElapsed[2] = buffer[34];
                value.ThermalBandElapsed[3] = buffer[35];
                value.ThermalBandElapsed[4] = buffer[36];
                value.ThermalBandElapsed[5] = buffer[37];
                value.ThermalBandElapsed[6] = buffer[38];
                value.ThermalBandElapsed[7] = buffer[39];
                value.SocBandElapsed[0] = buffer[40];
                value.SocBandElapsed[1] = buffer[41];
                value.SocBandElapsed[2] = buffer[42];
                value.SocBandElapsed[3] = buffer[43];
                value.SocBandElapsed[4] = buffer[44];
                value.SocBandElapsed[5] = buffer[45];
                value.SocBandElapsed[6] = buffer[46];
                value.SocBandElapsed[7] = buffer[47];
                value.ShuntPeakCharge = MsgConverter.ToShuntAmp(buffer, 48, data);
                value.ShuntPeakDischg = MsgConverter.ToShuntAmp(buffer, 50, data);
                // Unlike MsgDailySession, the cumulative floats at 52 and 56 are divided by 1000
                // after the decimal cast, so a raw 12500.0 is stored as 12.5. The float at 56 ends
                // at byte 59, the last byte of the 60-byte buffer.
                value.CumulShuntAhCharge = (decimal)BitConverter.ToSingle(buffer, 52) / 1000m;
                value.CumulShuntAhDischg = (decimal)BitConverter.ToSingle(buffer, 56) / 1000m;
            }
        }
        catch (Exception e)
        {
            throw new ArgumentException($"{typeof (MsgDailySessionHist).Name}", e);
        }
    }

    #endregion
}
