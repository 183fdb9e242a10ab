namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public partial class MsgStatusOpTrace
    {
        /// <summary>
        /// Byte offsets of the 104-byte message: the 96 characters of text fill everything after
        /// the 8-byte header.
        /// </summary>
        internal static class MsgIndex
        {
            internal const int Text = 8;
        }
    }
}
