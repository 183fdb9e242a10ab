/*
 * Decodes a 20-byte generic acknowledgement into SystemStatus under that record's lock. It stores
 * the request code, a one-byte outcome and the device time of the ack. Bytes 11..15 are not read.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgGenericAck
    {
        internal const MsgTypes MsgType = MsgTypes.CmdReply_GeneralAck;
        internal const int MsgLength = 20;

        /// <summary>
        /// A null buffer throws ArgumentNullException, and any length other than 20 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
                throw new ArgumentNullException();

            if (buffer.Length == MsgGenericAck.MsgLength)
            {
                Schema.SystemStatusSchema liveData = data.SystemStatus;

                lock (liveData.thisLock)
                {
                    // Deserialize the packet for this Class.
                    // BYTE 8..9 -> UInt16
                    liveData.GenericAck_Rqst = BitConverter.ToUInt16(buffer,8);

                    // BYTE 10 -> Byte
                    liveData.GenericAck_Outcome = (byte)buffer[10];

                    // BYTE 16..19 -> DateTime
                    liveData.GenericAck_Time = MsgConverter.ToDateTime(buffer, 16);

                    // The ack is stamped on CollectRxMisc, not CollectRxTime, so it leaves the
                    // timestamp written by the factory-status reply on the same record untouched.
                    liveData.CollectRxMisc = DateTime.Now;
                }
            }
            else
                throw new ArgumentOutOfRangeException();
        }
    }
}
