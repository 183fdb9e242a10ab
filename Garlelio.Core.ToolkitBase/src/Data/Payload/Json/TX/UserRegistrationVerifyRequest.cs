/*
 * Request confirming a registration with the numeric code the user received.
 */
using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.TX
{
    public class UserRegistrationVerifyRequest {
        public string? UserId { get; set; }
        /// <summary>
        /// Written under the key "RCode" as an integer.
        /// </summary>
        [JsonPropertyName("RCode")] public int RegistrationCode { get; set; }
    }
}
