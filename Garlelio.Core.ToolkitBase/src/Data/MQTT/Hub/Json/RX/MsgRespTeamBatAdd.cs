/*
 * Reply to a team battery add request: a numeric Status and an optional text Message, written in
 * that order.
 */
using System.Runtime.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json.RX
{
    [DataContract]
    public class MsgRespTeamBatAdd
    {
        [DataMember(Order = 1)] public int Status { get; set; }
        [DataMember(Order = 2)] public string? Message { get; set; }
    }
}
