/*
 * Logon request, holding the user id, client address, app, PwdE and Env.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class UserLogonRequest {
        public string? UserId { get; set; }
        /// <summary>
        /// Written under the key "IPAdr".
        /// </summary>
        [JsonPropertyName("IPAdr")] public string? IpAddress { get; set; }
        public string? App { get; set; }
        public string? PwdE { get; set; }
        public string? Env { get; set; }
    }
}
