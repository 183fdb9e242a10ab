namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public partial class MsgStatusRapid
    {
        /// <summary>
        /// Byte offsets of the 48-byte message. Offsets 8 to 36 are those of MsgStatusRapid_01 and
        /// MsgRapidStats. The session block (two floats, then the two IDs, as in MsgStatusFast_03)
        /// is taken to follow Cnt_Total directly, which leaves byte 47 unread; no sibling confirms it.
        /// </summary>
        internal static class MsgIndex
        {
            internal const int CellMinVoltLo = 8;
            internal const int CellMaxVoltLo = 10;
            internal const int CellMinVoltUSN = 12;
            internal const int CellMaxVoltUSN = 13;
            internal const int CellMinTemp = 14;
            internal const int CellMaxTemp = 15;
            internal const int CellMinTempUSN = 16;
            internal const int CellMaxTempUSN = 17;
            internal const int CellMinBypassLo = 18;
            internal const int CellMaxBypassLo = 20;
            internal const int CellMinBypassUSN = 22;
            internal const int CellMaxBypassUSN = 23;
            internal const int CellMinByTemp = 24;
            internal const int CellMaxByTemp = 25;
            internal const int CellMinByUSN = 26;
            internal const int CellMaxByUSN = 27;
            internal const int CellAvgVolt = 28;
            internal const int CellAvgTemp = 30;
            internal const int Cnt_AboveIniBY = 31;
            internal const int Cnt_AboveEndBY = 32;
            internal const int Cnt_NowInBypass = 33;
            internal const int Cnt_OverdueBY = 34;
            internal const int Cnt_Active = 35;
            internal const int Cnt_Total = 36;
            internal const int Session_Min_mAhLo = 37;
            internal const int Session_Max_mAhLo = 41;
            internal const int Session_Min_mAh_USN = 45;
            internal const int Session_Max_mAh_USN = 46;
        }
    }
}
