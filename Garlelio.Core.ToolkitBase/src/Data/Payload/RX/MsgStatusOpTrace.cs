/*
 * Extracts a fixed-width text trace from a 104-byte payload into SystemStatus under its lock. The
 * stored text and its timestamp are replaced only when the text differs from what is already held.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public partial class MsgStatusOpTrace
    {
        internal const MsgTypes MsgType = MsgTypes.CmdInfo_OpTraceText;
        internal const int MsgLength = 104;

        [ExcludeFromCodeCoverage]
        public static void Parse(byte[] buffer, IDataCache data)
        {
            var rxTime = DateTime.Now;
            Parse(buffer, data, rxTime);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer is null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length != MsgLength)
            {
                throw new ArgumentOutOfRangeException();
            }

            var sys = data.SystemStatus;

            lock (sys.thisLock)
            {
                // MsgConverter.ToCleanString takes 96 bytes starting at the Text index.
                var data_out = MsgConverter.ToCleanString(buffer,MsgIndex.Text , 96);
                // Comparing before assigning means OpTraceTime records when the text last changed.
                // A repeated identical message leaves both fields as they were. The time is taken
                // from the current clock.
                if (sys.OpTraceText != data_out)
                {
                    sys.OpTraceText = data_out;
                    sys.OpTraceTime = DateTime.Now;
                }
            }

        }
    }

}
