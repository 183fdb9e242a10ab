/*
 * Decodes the 96-byte time-sync setup message into the cache's time-sync schema, unless that
 * schema's DisableRefresh flag is set, in which case the buffer is dropped after the length check.
 * The two-argument Parse stamps the current time and delegates, and the three-argument form writes
 * all fields under the schema lock.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{

    /// <summary>
    /// TimeSync setup message coming from BMS Controller on Request-RX only
    /// Parses bytes array of length 96 bytes
    /// provides accessor methods to the different used elements
    /// </summary>
    public class MsgTimeSyncSetup
    {
        internal const MsgTypes MsgType = MsgTypes.TimeSyncSetupInfo; // RX message type id
        internal const int MsgLength = 96;
        public static void Parse(byte[] buffer, IDataCache data)
        {
            DateTime rxTime = DateTime.Now;
            MsgTimeSyncSetup.Parse(buffer, data, rxTime);
        }
        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            if (buffer.Length == MsgLength)
            {
                // view in time sync setup schema
                TimeSyncSetupSchema sync = data.TimeSyncSetup;
                if (sync.DisableRefresh)
                {
                    return;
                }
                lock (sync.thisLock)
                {
                    // Byte 9 carries four flags in bits zero to three.
                    sync.HasWebSync          = MsgConverter.ToBit(buffer, 9, BitPosition.Zero);
                    sync.HasDST              = MsgConverter.ToBit(buffer, 9, BitPosition.One);
                    sync.DisableSyncExtRtc   = MsgConverter.ToBit(buffer, 9, BitPosition.Two);
                    sync.DisableSyncToolkit  = MsgConverter.ToBit(buffer, 9, BitPosition.Three);

                    sync.AreaID              = BitConverter.ToUInt16(buffer, 12);
                    sync.LocationID          = BitConverter.ToUInt16(buffer, 14);
                    
                    // Text fields of 50 and 30 bytes at offsets 16 and 66 end exactly at byte 95,
                    // the last byte of the message.
                    sync.TzRule              = MsgConverter.ToCleanString(buffer, 16, 50);
                    sync.Server              = MsgConverter.ToCleanString(buffer, 66, 30);

                    sync.CollectRxTime       = rxTime;
                    // Written after CollectRxTime and every other field, so the version changes
                    // only once this message's data is in place.
                    sync.SetupVers = buffer[8]; // <- this is supposed to be last
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
