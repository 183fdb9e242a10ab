/*
 * Decodes an 18-byte comms channel setup reply into the cache's CommsChSetupSchema. After the
 * null, length and DisableRefresh checks, it writes under the schema lock the broadcast flags, the
 * WiFi and CAN modes, and a four-byte CAN remote address. The CAN base and group addresses, which
 * this layout lacks, are zeroed. The receive time is then stamped.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgCommsChSetup_03
    {
        #region **METHODS
        internal const MsgTypes MsgType = MsgTypes.CommsChSetupInfo_03;
        /// <summary>
        /// The last byte, offset 17, holds the setup version, after the UInt32 remote address at 13
        /// to 16.
        /// </summary>
        internal const int MsgLength = 18;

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
                    schema.UsbTxBroadcast = BitConverter.ToBoolean(buffer, 8);
                    schema.WifiUdpTxBroadcast = BitConverter.ToBoolean(buffer, 9);
                    // In this layout the WiFi mode comes before the CAN fields, so offsets 10 to
                    // 12 differ from the 13- and 14-byte layouts.
                    schema.WifiBroadcastMode = (Enums.WifiBroadcastModes)buffer[10];
                    schema.CanbusTxBroadcast = BitConverter.ToBoolean(buffer, 11);
                    schema.CanbusMode = (Enums.CanbusModes)buffer[12];
                    // BitConverter.ToUInt32 reads bytes 13 to 16 in the machine's byte order.
                    schema.CanbusRemoteAddr = BitConverter.ToUInt32(buffer, 13);
                    schema.SetupVers = buffer[17];

                    schema.CanbusBaseAddr = 0;//Note :This value is not set in this version since it is not supported.
                    schema.CanbusGroupAddr = 0;//Note :This value is not set in this version since it is not supported.

                    // The timestamp is written only after every field, so it marks a complete
                    // update.
                    schema.CollectRxTime = DateTime.Now;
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
