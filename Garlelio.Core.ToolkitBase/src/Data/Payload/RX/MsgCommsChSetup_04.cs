/*
 * Decodes a 26-byte comms channel setup reply into the cache's CommsChSetupSchema. The setup
 * version sits at offset 8, so the remaining fields start at 9. The layout ends with three UInt32
 * CAN addresses. Parse rejects null and wrong-length buffers and does nothing when DisableRefresh
 * is set. Otherwise it overwrites every field under the schema lock.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgCommsChSetup_04
    {
        internal const MsgTypes MsgType = MsgTypes.CommsChSetupInfo_04;
        /// <summary>
        /// This length is the three four-byte addresses at 14, 18 and 22; the last address ends at
        /// byte 25, which is the final index.
        /// </summary>
        internal const int MsgLength = 26;

        #region **METHODS
        public static void Parse(byte[] buffer, Interfaces.IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length == MsgLength)
            {
                CommsChSetupSchema schema = data.CommsChSetup;
                if (schema.DisableRefresh)
                {
                    return;
                }

                lock (schema.thisLock)
                {
                    // Offset 8 is reserved for the version, so each field sits one byte later than
                    // in the 18-byte layout.
                    schema.UsbTxBroadcast = BitConverter.ToBoolean(buffer, 9);
                    schema.WifiUdpTxBroadcast = BitConverter.ToBoolean(buffer, 10);
                    schema.WifiBroadcastMode = (Enums.WifiBroadcastModes)buffer[11];
                    schema.CanbusTxBroadcast = BitConverter.ToBoolean(buffer, 12);
                    schema.CanbusMode = (Enums.CanbusModes)buffer[13];
                    schema.CanbusRemoteAddr = BitConverter.ToUInt32(buffer, 14);
                    schema.CanbusBaseAddr = BitConverter.ToUInt32(buffer, 18);
                    // All three addresses are read with BitConverter, so their byte order follows
                    // the running machine.
                    schema.CanbusGroupAddr = BitConverter.ToUInt32(buffer, 22);
                    schema.CollectRxTime = DateTime.Now;
                    // The version is written last here, after CollectRxTime, but inside the same
                    // lock.
                    schema.SetupVers = buffer[8];
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
