/*
 * Copies the first part of the scheduler time-slot table from a 104-byte message into the cache's
 * ControlSchedulerSetup entry. MsgControlSchedulerBSetup fills the rest of the same entry under
 * the same lock.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgControlSchedulerASetup
{
    #region Constants

    internal const MsgTypes MsgType = MsgTypes.SchedulerASetupInfo;
    internal const int MsgLength = 104;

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
                // Bytes 8..103 go to TimeSlots[0..95], since 8 + 96 equals MsgLength. Only
                // CollectRxTime2 is stamped, so CollectRxTime and SetupVers are left to the B
                // message.
                Array.Copy(buffer, 8, value.TimeSlots, 0, 96);
                value.CollectRxTime2 = rxTime;
            }
            catch (Exception e)
            {
                // Any failure, such as a TimeSlots array shorter than 96, is rethrown as an
                // ArgumentException named after this class, and the lock is still released.
                throw new ArgumentException($"{typeof (MsgControlSchedulerASetup).Name}", e);
            }
        }
    }

    #endregion
}
