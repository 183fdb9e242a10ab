using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// Decodes the 14-byte version 2 comms channel setup message. It matches version 1 plus a setup
    /// version byte at byte 13.
    /// </summary>
    public class MsgCommsChSetup_02
    {
        internal const MsgTypes MsgType = MsgTypes.CommsChSetupInfo_02;
        internal const int MsgLength = 14;

        #region **METHODS
        /// <summary>
        /// Throws ArgumentNullException for a null buffer and ArgumentOutOfRangeException for any
        /// length other than 14. When refreshing is paused, it returns without changing anything.
        /// </summary>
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
                    schema.CanbusTxBroadcast = BitConverter.ToBoolean(buffer, 10);
                    schema.CanbusMode = (Enums.CanbusModes)buffer[11];
                    schema.WifiBroadcastMode = (Enums.WifiBroadcastModes)buffer[12];
                    // In this version the setup version is the last byte. In version 4 it is the
                    // first byte, byte 8.
                    schema.SetupVers = buffer[13];

                    // All three CAN bus addresses are zeroed, so a value left by a newer message
                    // version does not remain.
                    schema.CanbusRemoteAddr = 0;//Note :This value is not set in this version since it is not supported.
                    schema.CanbusBaseAddr = 0;//Note :This value is not set in this version since it is not supported.
                    schema.CanbusGroupAddr = 0;//Note :This value is not set in this version since it is not supported.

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
