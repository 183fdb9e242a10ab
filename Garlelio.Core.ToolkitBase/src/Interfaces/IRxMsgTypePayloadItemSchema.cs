/*
 * A received message-type entry: its MsgTypes value, ushort ID and name, int tick and interval
 * counters, an acknowledged flag, and the collect and device-sent times.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Payload;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IRxMsgTypePayloadItemSchema
    {
        MsgTypes MsgType { get; set; }
        ushort MsgID { get; set; }
        string Name { get; set; }

        int Ticks { get; set; }
        int Interval { get; set; }

        bool Acknowledged { get; set; }

        DateTime CollectRxTime { get; set; }
        DateTime DeviceSentTime { get; set; }
    }
}
