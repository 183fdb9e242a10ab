/*
 * Copies all eight properties of a received message-type payload item from one
 * IRxMsgTypePayloadItemSchema object to another, including Acknowledged and CollectRxTime; there
 * is no equality check for this type.
 */
namespace Garlelio.Core.ToolkitBase.Extensions
{
    using Garlelio.Core.ToolkitBase.Interfaces;

    public static class MsgTypePayloadItemExtension
    {
        public static void Copy(this IRxMsgTypePayloadItemSchema target, IRxMsgTypePayloadItemSchema source)
        {
            target.DeviceSentTime = source.DeviceSentTime;
            target.MsgType = source.MsgType;
            target.MsgID = source.MsgID;
            target.Name = source.Name;
            target.Ticks = source.Ticks;
            target.Interval = source.Interval;
            target.Acknowledged = source.Acknowledged;
            target.CollectRxTime = source.CollectRxTime;
        }

    }
}
