/*
 * Gives the position of each field in the 94-byte comms status message, counted from the first
 * byte of the frame, so byte 8 is the first byte after the header. Each field's width is the gap
 * to the next offset: most fields are single bytes, and the few wider ones show up as a jump of
 * two or four. Every value is a literal rather than the previous offset plus a width, so changing
 * one offset moves no other.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public partial class MsgStatusComms
    {
        /// <summary>
        /// Byte offsets of the 94-byte message. Offsets 8 to 21 are those of MsgStatusComms_02, and
        /// WifiRssi takes byte 22, which version 02 leaves unread. From CanOpState on, no sibling
        /// carries this layout: the fields are taken in the order Parse reads them (which is why it
        /// takes the system lock three times), packed with no gaps; they end at 92, which leaves
        /// byte 93 unread.
        /// </summary>
        internal static class MsgIndex
        {
            /// <summary>
            /// The gap to 12 leaves four bytes, 8 to 11, for the date and time; it is the widest
            /// field in this layout.
            /// </summary>
            internal const int DateTime = 8;
            internal const int OpState = 12;
            internal const int AuthMode = 13;
            /// <summary>
            /// Two bytes, 14 and 15, since the next field starts at 16.
            /// </summary>
            internal const int AuthToken = 14;
            internal const int AuthRejectTicks = 16;
            internal const int WifiState = 17;
            internal const int WifiRxCmdTicks = 18;
            internal const int WifiRxUnknownTicks = 19;
            internal const int WifiRxErrorTicks = 20;
            internal const int WifiTxCmdTicks = 21;
            internal const int WifiRssi = 22;
            internal const int CanOpState = 23;
            internal const int CanRxStatusTicks = 24;
            internal const int CanRxUnknownTicks = 25;
            internal const int CanRxErrorTicks = 26;
            internal const int CanRxCmdTicks = 27;
            internal const int CanTxCmdTicks = 28;
            internal const int ShuntPollerMode = 29;
            internal const int ShuntStatus = 30;
            internal const int ShuntStatusVolt = 31;
            internal const int ShuntRxCmdTicks = 32;
            internal const int ShuntRxUnknownTicks = 33;
            internal const int ShuntRxErrorTicks = 34;
            internal const int ShuntTxCmdTicks = 35;
            internal const int ShuntUartRxIdle = 36;
            internal const int UsbCmdTicks = 37;
            internal const int UsbRxUnknownTicks = 38;
            internal const int UsbRxErrorTicks = 39;
            internal const int UsbTxCmdTicks = 40;
            internal const int MqttState = 41;
            /// <summary>
            /// Two bytes, 42 and 43. The MQTT receive and send counters are the only channel
            /// counters here that are wider than one byte.
            /// </summary>
            internal const int MqttRxCmdTicks = 42;
            internal const int MqttRxUnknownTicks = 44;
            internal const int MqttRxErrorTicks = 45;
            /// <summary>
            /// Two bytes, 46 and 47.
            /// </summary>
            internal const int MqttTxCmdTicks = 46;
            internal const int MqttPollRx = 48;
            internal const int DiffParamTicks = 49;
            internal const int Watchdog05SecTicks = 50;
            internal const int MqTelemRxErrorTicks = 51;
            internal const int MqTelemTxCmdTicks = 52;
            internal const int CmuPollerMode = 53;
            internal const int CmuRxCmdTicks = 54;
            internal const int CmuRxUnknownTicks = 55;
            internal const int CmuRxErrorTicks = 56;
            internal const int CmuTxCmdTicks = 57;
            /// <summary>
            /// Byte 58 is counted in the layout but named only as reserved, so the next field
            /// starts at 59.
            /// </summary>
            internal const int Reserved1 = 58;
            internal const int CmuTxAckCount = 59;
            internal const int CmuTxOpStatus_NodeID = 60;
            internal const int CmuTxOpStatus_USN = 61;
            internal const int CmuTxOpParam_NodeID = 62;
            /// <summary>
            /// The minimum and maximum cell voltages take two bytes each: 63 to 64 and 65 to 66.
            /// The temperatures after them are single bytes.
            /// </summary>
            internal const int CmuTxMinCellVolt = 63;
            internal const int CmuTxMaxCellVolt = 65;
            internal const int CmuTxMinCellTemp = 67;
            internal const int CmuTxMaxCellTemp = 68;
            internal const int CmuRxOpStatus_NodeID = 69;
            internal const int CmuRxOpStatus_GroupAck = 70;
            internal const int CmuRxOpStatus_USN = 71;
            internal const int CmuRxOpParam_NodeID = 72;
            /// <summary>
            /// Two bytes, 73 and 74. From 75 on, every field is one byte.
            /// </summary>
            internal const int CmuRepeatCellV = 73;
            /// <summary>
            /// Fourteen one-byte configuration versions fill 75 to 88 in a row, one per setup area,
            /// from System to Global.
            /// </summary>
            internal const int ConfigVersSystem = 75;
            internal const int ConfigVersCellGroup = 76;
            internal const int ConfigVersShunt = 77;
            internal const int ConfigVersExpansion = 78;
            internal const int ConfigVersCommsChann = 79;
            internal const int ConfigVersCritical = 80;
            internal const int ConfigVersCharge = 81;
            internal const int ConfigVersDischarge = 82;
            internal const int ConfigVersThermal = 83;
            internal const int ConfigVersRemote = 84;
            internal const int ConfigVersScheduler = 85;
            internal const int ConfigVersSocLimits = 86;
            internal const int ConfigVersLifetime = 87;
            internal const int ConfigVersGlobal = 88;
            /// <summary>
            /// The four difference counters run Logic, Bypass, Temp, Volt here. In
            /// MsgStatusLiveDisplay the order is Bypass, Temp, Volt, Logic, so offsets cannot be
            /// copied between the two by position.
            /// </summary>
            internal const int DiffLogicTicks = 89;
            internal const int DiffBypassTicks = 90;
            internal const int DiffTempTicks = 91;
            internal const int DiffVoltTicks = 92;
        }
    }
}
