/*
 * Decodes a 40-byte thermal setup message into the cache's ControlThermalSetup entry, skipping it
 * while DisableRefresh is set. Otherwise it writes the heat settings, cool settings, version and
 * cutouts under the entry's lock. There is no try/catch, so conversion errors reach the caller
 * unwrapped, and the two-argument Parse stamps local DateTime.Now.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgControlThermalSetup
{
    #region Constants

    internal const MsgTypes MsgType = MsgTypes.ThermalSetupInfo;
    internal const int MsgLength = 40;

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

        var value = data.ControlThermalSetup;
        if (value.DisableRefresh)
        {
            return;
        }

        lock (value.thisLock)
        {
            // The heat block spans 8..20: the mode, two monitor flags and two one-byte
            // temperatures, then stop and start intervals as UInt32 values at 13 and 17.
            value.ControlModeHeat = (ControlModes)buffer[8];
            value.MonitorLoCellTemp = BitConverter.ToBoolean(buffer, 9);
            value.MonitorLoAmbient = BitConverter.ToBoolean(buffer, 10);
            value.LoCellTemp = MsgConverter.ToCelcius(buffer, 11);
            value.LoAmbientTemp = MsgConverter.ToCelcius(buffer, 12);
            value.StopTimerIntervalHeat = BitConverter.ToUInt32(buffer, 13);
            value.StartTimerIntervalHeat = BitConverter.ToUInt32(buffer, 17);
            // The cool block spans 21..34 and has one more flag (MonitorInBypass at 24). Its
            // temperatures therefore sit at 25 and 26 and its intervals at 27 and 31.
            value.ControlModeCool = (ControlModes)buffer[21];
            value.MonitorHiCellTemp = BitConverter.ToBoolean(buffer, 22);
            value.MonitorHiAmbient = BitConverter.ToBoolean(buffer, 23);
            value.MonitorInBypass = BitConverter.ToBoolean(buffer, 24);
            value.HiCellTemp = MsgConverter.ToCelcius(buffer, 25);
            value.HiAmbientTemp = MsgConverter.ToCelcius(buffer, 26);
            value.StopTimerIntervalCool = BitConverter.ToUInt32(buffer, 27);
            value.StartTimerIntervalCool = BitConverter.ToUInt32(buffer, 31);
            // The cutout temperatures follow the version byte at 35 and fill 36..39, the last four
            // bytes.
            value.LoCellTempCutout = MsgConverter.ToCelcius(buffer, 36);
            value.LoAmbientCutout = MsgConverter.ToCelcius(buffer, 37);
            value.HiCellTempCutout = MsgConverter.ToCelcius(buffer, 38);
            value.HiAmbientCutout = MsgConverter.ToCelcius(buffer, 39);
            value.CollectRxTime = rxTime;
            value.SetupVers = buffer[35];
        }
    }

    #endregion
}
