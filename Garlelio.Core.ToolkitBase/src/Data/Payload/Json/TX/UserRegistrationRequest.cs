/*
 * New-user registration request, holding the email, password, client address, app and country.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class UserRegistrationRequest {
        public string? Email { get; set; }
        public string? Password { get; set; }
        [JsonPropertyName("IPAdr")] public string? IpAddress { get; set; }
        public string? App { get; set; }
        /// <summary>
        /// Written under the key "CC".
        /// </summary>
        [JsonPropertyName("CC")] public string? Country { get; set; }
    }
}
