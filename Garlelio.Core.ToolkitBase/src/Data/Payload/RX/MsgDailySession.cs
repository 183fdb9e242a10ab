/*
 * Decodes a 69-byte daily-session summary into the cache's DailySession entry: min/max readings,
 * per-band elapsed counters, peak shunt currents, start and finish times, and cumulative totals.
 * There is no DisableRefresh check, and all fields are written under the entry's lock. Any
 * exception, including one from reading data.DailySession, is rethrown as an ArgumentException
 * named after the class, and the two-argument Parse stamps local DateTime.Now.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgDailySession
{
    #region Constants

    internal const MsgTypes MsgType = MsgTypes.DailySessionInfo;
    internal const int MsgLength = 69;

    #endregion
    #region Methods

    public static void Parse(byte[] buffer, IDataCache data)
    {
        var time = DateTime.Now;
        Parse(buffer, data, time);
    }

    public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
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
            var value = data.DailySession;
            lock (value.thisLock)
            {
                // The min/max pairs cover bytes 8 to 23: two-byte cell, supply and shunt values,
                // and one-byte temperature and SOC values.
                value.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 8);
                value.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 10);
                value.MinSupplyVolt = MsgConverter.ToSupplyV(buffer, 12);
                value.MaxSupplyVolt = MsgConverter.ToSupplyV(buffer, 14);
                value.MinReportedTemp = MsgConverter.ToCelcius(buffer, 16);
                value.MaxReportedTemp = MsgConverter.ToCelcius(buffer, 17);
                value.MinShuntVolt = MsgConverter.ToShuntVolt(buffer, 18, data);
                value.MaxShuntVolt = MsgConverter.ToShuntVolt(buffer, 20, data);
                value.MinShuntSoc = MsgConverter.ToSoc(buffer, 22);
                value.MaxShuntSoc = MsgConverter.ToSoc(buffer, 23);
                // Eight raw bytes each hold the thermal bands (24..31) and the SOC bands (32..39),
                // copied without conversion. Both arrays must already have at least eight
                // elements.
                value.ThermalBandElapsed[0] = buffer[24];
                value.ThermalBandElapsed[1] = buffer[25];
                value.ThermalBandElapsed[2] = buffer[26];
                value.ThermalBandElapsed[3] = buffer[27];
                value.ThermalBandElapsed[4] = buffer[28];
                value.ThermalBandElapsed[5] = buffer[29];
                value.ThermalBandElapsed[6] = buffer[30];
                value.ThermalBandElapsed[7] = buffer[31];
                value.SocBandElapsed[0] = buffer[32];
                value.SocBandElapsed[1] = buffer[33];
                value.SocBandElapsed[2] = buffer[34];
                value.SocBandElapsed[3] = buffer[35];
                value.SocBandElapsed[4] = buffer[36];
                value.SocBandElapsed[5] = buffer[37];
                value.SocBandElapsed[6] = buffer[38];
                value.SocBandElapsed[7] = buffer[39];
                // The peak shunt currents are two bytes each and, like the shunt voltages, are
                // converted with the cache passed in.
                value.ShuntPeakCharge = MsgConverter.ToShuntAmp(buffer, 40, data);
                value.ShuntPeakDischg = MsgConverter.ToShuntAmp(buffer, 42, data);
                value.CriticalEvents = buffer[44];
                value.StartTime = MsgConverter.ToDateTime(buffer, 45);
                value.FinishTime = MsgConverter.ToDateTime(buffer, 49);
                // Four-byte floats at 53, 57, 61 and 65 are cast to decimal as received, and 65 +
                // 4 = 69 ends the buffer. A NaN or infinite float makes the decimal cast throw
                // OverflowException, which is wrapped below after earlier fields have already
                // changed.
                value.CumulShuntAhCharge = (decimal)BitConverter.ToSingle(buffer, 53);
                value.CumulShuntAhDischg = (decimal)BitConverter.ToSingle(buffer, 57);
                value.CumulShuntkWhCharge = (decimal)BitConverter.ToSingle(buffer, 61);
                value.CumulShuntkWhDischg = (decimal)BitConverter.ToSingle(buffer, 65);
                value.CollectRxTime = rxTime;
                value.PayloadCRC16 = MsgConverter.ToPayloadCRC16(buffer, 8, MsgLength - 8);
            }
        }
        catch (Exception e)
        {
            throw new ArgumentException($"{typeof (MsgDailySession).Name}", e);
        }
    }

    #endregion
}
