/*
 * Request to verify a user's battery. It carries user, team, serial number, cloud key and system
 * identifiers, plus optional client details. The Name values change the keys for UserID, TeamID,
 * SystemID and AppID.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json.TX
{
    [DataContract]
    public class MsgRqstUsrBatVerify
    {
        [DataMember(Order = 1, Name = "UserId")] public string? UserID { get; set; }
        [DataMember(Order = 2, Name = "TeamId")] public uint TeamID { get; set; }
        [DataMember(Order = 3)] public uint SerialNo { get; set; }
        [DataMember(Order = 4)] public string? CloudKey { get; set; }
        [DataMember(Order = 5, Name = "SystemId")] public ushort SystemID { get; set; }
        /// <summary>
        /// With EmitDefaultValue false, a null Ignore list is omitted, while the other members are
        /// written even when null or zero.
        /// </summary>
        [DataMember(Order = 6, EmitDefaultValue = false)] public List<string>? Ignore { get; set; }
        [DataMember(Order = 7, Name = "App")] public string? AppID { get; set; }
        [DataMember(Order = 8)] public string? IPAdr { get; set; }
    }
}
