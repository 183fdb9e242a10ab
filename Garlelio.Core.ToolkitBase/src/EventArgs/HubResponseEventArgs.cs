/*
 * Pairs a topic string with a payload already parsed into a ResponseBase object rather than raw
 * bytes.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.RX;

namespace Garlelio.Core.ToolkitBase.EventArgs
{
    public class HubResponseEventArgs
    {
        public string Topic { get; set; }
        public ResponseBase Payload { get; set; }

        public HubResponseEventArgs() { }
    }
}
