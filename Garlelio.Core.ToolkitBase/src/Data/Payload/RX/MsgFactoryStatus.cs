/*
 * Decodes a 78-byte factory status reply into the cache's SystemStatus record. Under the record's
 * lock it writes an auth key, an auth token and a Wi-Fi pass phrase, then stamps CollectRxTime
 * with the local clock.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgFactoryStatus
    {
        internal const MsgTypes MsgType = MsgTypes.CmdReply_FactoryStatus;
        internal const int MsgLength = 78;

        /// <summary>
        /// No overload takes a receive time, so the stamp is always DateTime.Now at decode time. A
        /// null buffer throws ArgumentNullException, and a wrong length throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
                throw new ArgumentNullException();

            if (buffer.Length == MsgFactoryStatus.MsgLength)
            {
                Schema.SystemStatusSchema liveData = data.SystemStatus;

                lock (liveData.thisLock)
                {
                    // Deserialize the packet for this Class.
                    // BYTE 8..11 -> UInt32
                    liveData.TechAuthKey = BitConverter.ToUInt32(buffer, 8);

                    // BYTE 12..13 -> UInt16
                    liveData.AuthToken = BitConverter.ToUInt16(buffer, 12);

                    // BYTE 14..77 -> 64 x Byte
                    liveData.WifiPassPhrase = MsgConverter.ToCleanString(buffer, 14, 64);

                    // The 64-byte pass phrase field ends at byte 77, the last of the 78, so the
                    // layout fills the buffer exactly.
                    liveData.CollectRxTime = DateTime.Now;
                }
            }
            else
                throw new ArgumentOutOfRangeException();
        }
    }
}
