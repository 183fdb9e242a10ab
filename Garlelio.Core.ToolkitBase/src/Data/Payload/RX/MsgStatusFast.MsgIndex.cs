namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public partial class MsgStatusFast
    {
        /// <summary>
        /// Byte offsets of the 50-byte message; no sibling carries this layout. The fields are
        /// taken in the order Parse reads them, packed from byte 8 as in every other RX message;
        /// their 40 bytes end at 47, which leaves bytes 48 and 49 unread.
        /// </summary>
        internal static class MsgIndex
        {
            internal const int SupplyVoltV = 8;
            internal const int SupplyTempC = 10;
            internal const int ShuntTempC = 11;
            internal const int ShuntMainV = 12;
            internal const int ShuntCurrLo = 14;
            internal const int ShuntPowerLo = 18;
            internal const int ShuntSocPct = 22;
            internal const int ShuntSocFlags = 23;
            internal const int ShuntRemainULo = 24;
            internal const int ShuntRemainELo = 28;
            internal const int ShuntFmins = 32;
            internal const int ShuntEmins = 34;
            internal const int ShuntAvgChgLo = 36;
            internal const int ShuntAvgDischgLo = 40;
            internal const int ShuntNetLo = 44;
        }
    }
}
