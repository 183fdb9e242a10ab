using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// Decodes the 13-byte version 1 comms channel setup message into the comms setup cache.
    /// </summary>
    public class MsgCommsChSetup_01
    {
        #region **METHODS
        internal const MsgTypes MsgType = MsgTypes.CommsChSetupInfo_01;
        internal const int MsgLength = 13;

        /// <summary>
        /// Throws ArgumentNullException for a null buffer and ArgumentOutOfRangeException for any
        /// length other than 13. When refreshing is paused, it returns without changing anything.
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
                    // Flags are read one byte each, and any nonzero byte means true.
                    schema.UsbTxBroadcast = BitConverter.ToBoolean(buffer, 8);
                    schema.WifiUdpTxBroadcast = BitConverter.ToBoolean(buffer, 9);
                    schema.CanbusTxBroadcast = BitConverter.ToBoolean(buffer, 10);
                    schema.CanbusMode = (Enums.CanbusModes)buffer[11];
                    schema.WifiBroadcastMode = (Enums.WifiBroadcastModes)buffer[12];
                    // This layout has no version byte, so 0 is written. Without it, a value from a
                    // newer message would remain.
                    schema.SetupVers = 0;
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
