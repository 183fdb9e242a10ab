/*
 * Holds a raw device message: a topic string paired with undecoded payload bytes.
 */
using System;

namespace Garlelio.Core.ToolkitBase.EventArgs
{
    public class DeviceResponseArgs
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; }
        public DeviceResponseArgs() { }
    }
}
