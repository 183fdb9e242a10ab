/*
 * Data-contract payload carrying login credentials, device serial and system IDs, an MQTT profile,
 * team details and roles. DataMember attributes fix the serialized order and the short member
 * names. Members marked IgnoreDataMember stay local and are neither written nor read by contract
 * serialization.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    [DataContract]
    public class SecureAuthenticationSchema
    {
        [DataMember(Order = 1, Name = "Usr")]
        public string? UserID { get; set; }
        [DataMember(Order = 2, Name = "Pwd")]
        public string? Password { get; set; }
        [DataMember(Order = 3, Name = "Stage")]
        public ushort WebStageNo { get; set; }
        [DataMember(Order = 4, Name = "SN")]
        public uint SerialNo { get; set; }
        [DataMember(Order = 5, Name = "ID")]
        public ushort SystemID { get; set; }
        [DataMember(Order = 6, Name = "SavePwd")]
        public ushort RememberMe { get; set; }
        [DataMember(Order = 7, Name = "Profile")]
        public MqttProfiles MqttProfile { get; set; }
        [DataMember(Order = 8, Name = "Team")]
        public uint TeamID { get; set; }
        [DataMember(Order = 9, Name = "TName")]
        public string? TeamName { get; set; }
        [DataMember(Order = 10, Name = "Access")]
        public string? TeamAccess { get; set; }
        /// <summary>
        /// Has no Name, so it serializes under the property name Email.
        /// </summary>
        [DataMember(Order = 11)]
        public string? Email { get; set; }
        [DataMember(Order = 12, Name = "RoleMode")]
        public ushort RoleUseMode { get; set; }
        /// <summary>
        /// EmitDefaultValue false omits Roles from the output when the list is null.
        /// </summary>
        [DataMember(Order = 13, EmitDefaultValue = false)]
        public List<string>? Roles {  get; set; }
        /// <summary>
        /// SessionID and the CopyIds_ values are left out of the contract, so serialization
        /// round-trips drop them.
        /// </summary>
        [IgnoreDataMember]
        public string? SessionID { get; set; }
        [IgnoreDataMember]
        public uint CopyIds_SerialNo { get; set; }
        [IgnoreDataMember]
        public ushort CopyIds_SystemID { get; set; }
        [IgnoreDataMember]
        public string? CopyIds_CloudKey { get; set; }

    }
}
