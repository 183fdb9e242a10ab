using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Builds the 29-byte comms channel setup: three one-bit flags, two mode bytes, three four-byte
    /// addresses, token and checksum.
    /// </summary>
    public class MsgSaveCommsChSetup_01
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_CommsChSetup_01;
        internal const int MsgLength = 29;


        /// <summary>
        /// Each enable flag takes a whole byte with only its LSB set by the merge; the modes are
        /// cast enums that must fit in one byte.
        /// </summary>
        public static byte[] GetBytes(ICommsChSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            // Body runs from index 8 to 25, so the token lands at 26 and the checksum at 28.
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            //byte 8 uint8, set to 1
            bytMsg[8] = (byte)setup.SetupVers;

            //byte 9 0x01 bit on LSB enable usb tx broadcast
            MsgConverter.Merge(bytMsg, 9, BitPosition.Zero, setup.UsbTxBroadcast);
            //byte 10 0x01 bit on LSB enable wifi UDP tx broadcast
            MsgConverter.Merge(bytMsg, 10, BitPosition.Zero, setup.WifiUdpTxBroadcast);
            //byte 11 Enumerated Wifi Broadcast Mode
            bytMsg[11] = (byte)setup.WifiBroadcastMode;
            //byte 12 0x01 bit on LSB enable canbus broadcast
            MsgConverter.Merge(bytMsg, 12, BitPosition.Zero, setup.CanbusTxBroadcast);
            //byte 13 Enumerated Canbus Mode
            bytMsg[13] = (byte)setup.CanbusMode;
            //byte 14-17 uint32 remote canbus hw address
            MsgConverter.Merge(bytMsg, 14, setup.CanbusRemoteAddr);
            //byte 18-21 uint32 base canbus device hw address
            MsgConverter.Merge(bytMsg, 18, setup.CanbusBaseAddr);
            //byte 22-25
            MsgConverter.Merge(bytMsg, 22, setup.CanbusGroupAddr);

            // The token follows the group address at 22-25; adding a field means moving this and
            // the checksum offset.
            Types.MsgConverter.MergeAuthToken(bytMsg, 26, data);

            //byte 28-29 CRC
            Types.MsgConverter.MergeChecksum(bytMsg, 28);

            return bytMsg;
        }
    }
}
