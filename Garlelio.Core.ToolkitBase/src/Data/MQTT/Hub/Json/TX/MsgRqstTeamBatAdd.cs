/*
 * Request to add devices, given by their uint serial numbers, to a team. The Name values rename
 * UserID and TeamID to "UserId" and "TeamId".
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json.TX
{
    [DataContract]
    public class MsgRqstTeamBatAdd
    {
        [DataMember(Order = 1, Name = "UserId")] public string? UserID { get; set; }
        [DataMember(Order = 2, Name = "TeamId")] public uint TeamID { get; set; }
        [DataMember(Order = 3, Name = "Mode")] public int Mode { get; set; }
        /// <summary>
        /// A null array is still written, because EmitDefaultValue is not turned off here.
        /// </summary>
        [DataMember(Order = 4)] public uint[]? Devices { get; set; } 
    }
}
