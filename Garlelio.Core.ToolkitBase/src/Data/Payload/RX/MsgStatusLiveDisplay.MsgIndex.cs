/*
 * Gives the position of each field in the 59-byte live display status message, counted from the
 * first byte of the frame. Widths follow from the gaps: two bytes for each cell voltage and for
 * the high-resolution state of charge, and four bytes for the shunt current, power, remaining
 * energy, both cumulative kWh totals and the date and time. The last field sits at 58, the final
 * byte of 59, so no byte after the header is left unread.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public partial class MsgStatusLiveDisplay
    {
        /// <summary>
        /// Byte offsets of the 59-byte message. Offsets 8 to 56 are those of the 57-byte version 03
        /// (MsgStatusLiveDisplay_03); DiffParamTicks and MqttPollRx are the two bytes added after it.
        /// </summary>
        internal static class MsgIndex
        {
            internal const int OpState = 8;
            internal const int AuthMode = 9;
            internal const int CriticalStateFlag1 = 10;
            internal const int CriticalStateFlag2 = 11;
            internal const int CellMinVolt = 12;
            internal const int CellMaxVolt = 14;
            internal const int CellAvgVolt = 16;
            /// <summary>
            /// The three cell temperatures are one byte each, 18 to 20, unlike the two-byte
            /// voltages before them.
            /// </summary>
            internal const int CellMinTemp = 18;
            internal const int CellMaxTemp = 19;
            internal const int CellAvgTemp = 20;
            internal const int CellInBypass = 21;
            internal const int ShuntMainV = 22;
            internal const int ShuntCurrLo = 24;
            internal const int ShuntPowerLo = 28;
            internal const int ShuntSocHiRes = 32;
            internal const int ShuntRemainELo = 34;
            internal const int CumulShuntkWhCharge = 38;
            internal const int CumulShuntkWhDischg = 42;
            internal const int CriticalEventCount = 46;
            /// <summary>
            /// Four bytes, 47 to 50, the same width as DateTime in MsgStatusComms.
            /// </summary>
            internal const int DateTime = 47;
            internal const int ConfigVersGlobal = 51;
            internal const int ConfigVersLifetime = 52;
            internal const int DiffBypassTicks = 53;
            internal const int DiffTempTicks = 54;
            internal const int DiffVoltTicks = 55;
            internal const int DiffLogicTicks = 56;
            internal const int DiffParamTicks = 57;
            internal const int MqttPollRx = 58;
        }
    }
}
