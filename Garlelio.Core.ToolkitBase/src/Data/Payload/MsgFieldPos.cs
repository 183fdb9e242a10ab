/*
 * Fixed byte offsets of header fields within a message buffer; payload data starts at offset 8.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload
{
    public class MsgFieldPos
    {
        public const int Start = 0;
        public const int MsgType = 1;
        public const int ChannelID = 3;
        public const int SystemID = 4;
        public const int HubID = 6;
        public const int InitDataLocation = 8;
    }
}
