/*
 * Decodes a 28-byte strip-cycle setup message into the cache's ControlStripCycleSetup entry,
 * skipping the update while DisableRefresh is set. It has a single Parse overload, so the receive
 * time is always the local clock at parse time, taken inside the lock.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgControlStripCycleSetup
{
    #region Constants

    internal const MsgTypes MsgType = MsgTypes.StripCycleSetupInfo;
    internal const int MsgLength = 28;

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

        var value = data.ControlStripCycleSetup;
        if (value.DisableRefresh)
        {
            return;
        }

        lock (value.thisLock)
        {
            try
            {
                // The mode is at byte 9, and byte 8 holds the version, which is assigned last.
                value.ControlMode = (ControlStripCycleModes)buffer[9];
                value.MonitorCellVoltLo = BitConverter.ToBoolean(buffer, 10);
                // A two-byte cell value sits at 11..12 and a two-byte shunt value at 14..15. The
                // shunt conversion is also given the cache.
                value.CellVoltLo = MsgConverter.ToVoltFromMilli(buffer, 11);
                value.MonitorShuntVoltLo = BitConverter.ToBoolean(buffer, 13);
                value.ShuntVoltLo = MsgConverter.ToShuntVolt(buffer, 14, data);
                // Three UInt32 intervals fill bytes 16..27, ending at the last byte of the 28-byte
                // buffer.
                value.MinElapsedInterval = BitConverter.ToUInt32(buffer, 16);
                value.StartTimerInterval = BitConverter.ToUInt32(buffer, 20);
                value.ResumeDelayInterval = BitConverter.ToUInt32(buffer, 24);
                value.CollectRxTime = DateTime.Now;
                value.SetupVers = buffer[8];
            }
            catch (Exception e)
            {
                throw new ArgumentException($"{typeof (MsgControlStripCycleSetup).Name}", e);
            }
        }
    }

    #endregion
}
