/*
 * License enquiry request for a device serial number. Under a data-contract serializer, AppID is
 * written as "App" and CredentialsAddIfNew as "AddIfNew". A null Fields list is left out entirely,
 * because EmitDefaultValue is false.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json.TX
{
    [DataContract]
    public class MsgRqstLicenseEnq
    {
        /// <summary>
        /// Members are written in the sequence of their Order values, 1 to 5.
        /// </summary>
        [DataMember(Order = 1)] public uint SerialNo { get; set; }
        [DataMember(Order = 2)] public string? IPAdr { get; set; }
        [DataMember(Order = 3, Name = "App")] public string? AppID { get; set; }
        [DataMember(Order = 4, EmitDefaultValue = false)] public List<string>? Fields { get; set; }
        [DataMember(Order = 5, Name = "AddIfNew")] public int CredentialsAddIfNew { get; set; }
    }
}
