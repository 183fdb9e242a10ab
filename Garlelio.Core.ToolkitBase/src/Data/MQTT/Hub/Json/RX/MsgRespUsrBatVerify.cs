/*
 * Reply to a user battery verify request, carrying a numeric Status and an optional Message. The
 * DataMember Order values fix this field sequence.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json.RX
{
    [DataContract]
    public class MsgRespUsrBatVerify
    {
        [DataMember(Order = 1)] public int Status { get; set; }
        [DataMember(Order = 2)] public string? Message { get; set; }
    }
}
