using System.Diagnostics.CodeAnalysis;

namespace Garlelio.Core.ToolkitBase.Data.Payload
{
    /// <summary>
    /// Message structure
    /// </summary>
    public class MsgHeader
    {
        public const byte StartSlip = 0x24; //'$'  escaped packets in response to ESC for ESC sequence decoding

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
        internal const int MANU_AUTHORITY_KEY = -495716;//used in last part of node ID to access the other nodes
        public const byte StartRaw = 0x3A; //':'  raw packet with no escape sequence decoding required

        /// <summary>
        /// Allocates a zeroed packet of the full length and fills the start byte, the type, the
        /// system ID and a length byte at offset 3. The caller fills the payload and the checksum.
        /// </summary>
        internal static byte[] Prepare(Interfaces.IConnectionMsgHeader connection, int MsgLength, MsgTypes msgType)
        {
            byte[] txbuf = new byte[MsgLength];

            // start, 0x24 or 0x3A
            txbuf[MsgFieldPos.Start] = StartSlip; //0x24 slip
                                                 // message length
            txbuf[MsgFieldPos.ChannelID] = (byte)MsgLength;

            Types.MsgConverter.Merge(txbuf, MsgFieldPos.MsgType, (ushort)msgType);
            Types.MsgConverter.Merge(txbuf, MsgFieldPos.SystemID, connection.SystemID);

            return txbuf;
        }

        //legacy v1 implementation
        internal static byte[] Prepare(ushort SystemID, int MsgLength, MsgTypes msgType)
        {
            byte[] txbuf = new byte[MsgLength];

            // start, 0x24 or 0x3A
            txbuf[MsgFieldPos.Start] = StartSlip; //0x24 slip
                                                 // message length
            txbuf[MsgFieldPos.ChannelID] = (byte)MsgLength;

            Types.MsgConverter.Merge(txbuf, MsgFieldPos.MsgType, (ushort)msgType);
            Types.MsgConverter.Merge(txbuf, MsgFieldPos.SystemID, SystemID);

            return txbuf;
        }

        /// <summary>
        /// Like the slip version but starts with ':', marking a packet that needs no escape
        /// decoding.
        /// </summary>
        internal static byte[] PrepareRaw(ushort SystemID, int MsgLength, MsgTypes msgType)
        {
            byte[] txbuf = new byte[MsgLength];

            // start, 0x3A
            txbuf[MsgFieldPos.Start] = StartRaw; // 0x3A raw
                                                // message length
            txbuf[MsgFieldPos.ChannelID] = (byte)MsgLength;

            Types.MsgConverter.Merge(txbuf, MsgFieldPos.MsgType, (ushort)msgType);
            Types.MsgConverter.Merge(txbuf, MsgFieldPos.SystemID, SystemID);

            return txbuf;
        }
    }
}
