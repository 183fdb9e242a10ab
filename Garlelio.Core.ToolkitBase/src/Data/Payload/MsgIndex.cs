namespace Garlelio.Core.ToolkitBase.Data.Payload
{
    /// <summary>
    /// Header offsets of a device frame on its MQTT data topic (BAT/&lt;SN&gt;/dat, BAT/&lt;SN&gt;/d/...). The type sits
    /// at 1 and the data from 8, as in the UDP frames; the topic names the device, so the system and hub ID bytes carry
    /// the device's send time (seconds since 1970) instead, and the channel byte at 3 is the check byte that makes all
    /// bytes sum to 0 mod 256.
    /// </summary>
    public class MsgIndex
    {
        public const int BusSeq = MsgFieldPos.MsgType;
        public const int SupPassedTimeS = MsgFieldPos.SystemID;
    }
}
