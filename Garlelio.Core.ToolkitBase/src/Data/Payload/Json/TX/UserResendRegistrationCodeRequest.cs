/*
 * Request to resend the registration code to an existing user id.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class UserResendRegistrationCodeRequest {
        public string? UserId { get; set; }
        /// <summary>
        /// Written under the key "IPAdr".
        /// </summary>
        [JsonPropertyName("IPAdr")] public string? IpAddress { get; set; }
        public string? App { get; set; }
    }
}
