/*
 * Password reset request, holding the email, the serial number as text, the app name and the
 * client address.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX {
    public class UserForgotPasswordRequest {
        public string? Email { get; set; }
        public string? SerialNo { get; set; }
        /// <summary>
        /// Written under the key "IPAdr".
        /// </summary>
        [JsonPropertyName("IPAdr")] public string? IpAddress { get; set; }
        public string? App { get; set; }
    }
}
