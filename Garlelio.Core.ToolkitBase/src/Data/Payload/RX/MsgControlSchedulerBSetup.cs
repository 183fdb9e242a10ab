/*
 * Fills the second part of the scheduler setup from an 82-byte message: the remaining time slots,
 * the master enable flag and the setup version. All of them are written into ControlSchedulerSetup
 * under its lock.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgControlSchedulerBSetup
{
    #region Constants

    internal const MsgTypes MsgType = MsgTypes.SchedulerBSetupInfo;
    internal const int MsgLength = 82;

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

        var value = data.ControlSchedulerSetup;
        if (value.DisableRefresh)
        {
            return;
        }

        lock (value.thisLock)
        {
            try
            {
                // Bytes 8..79 land at TimeSlots[96..167], directly after the 96 slots written by
                // the A message. TimeSlots must therefore hold at least 168 entries, or Array.Copy
                // throws and the error is wrapped below.
                Array.Copy(buffer, 8, value.TimeSlots, 96, 72);
                // ToBoolean yields true for any nonzero byte at 80.
                value.MasterEnable = BitConverter.ToBoolean(buffer, 80);
                value.CollectRxTime = rxTime;
                value.SetupVers = buffer[81];
            }
            catch (Exception e)
            {
                throw new ArgumentException($"{typeof (MsgControlSchedulerBSetup).Name}", e);
            }
        }
    }

    #endregion
}
