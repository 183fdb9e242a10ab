using System.Text.Json.Serialization;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Send this request to server to register a new user account
    /// </summary>
    public class UserRegistrationRequestEntity : IRequestEntity
    {
        /// <summary>
        /// The Users email address.
        /// </summary>
        public string Email { get; set; } = null!;

        /// <summary>
        /// The User password.
        /// </summary>
        public string Password { get; set; } = null!;

        /// <summary>
        /// The IP Address sending this request
        /// </summary>
        [JsonPropertyName("IPAdr")]
        public string IpAddress { get; set; } = null!;


        /// <summary>
        /// The app sending request
        /// </summary>
        public string App { get; set; } = null!;


        /// <summary>
        /// New user's Country Code
        /// </summary>
        [JsonPropertyName("CC")]
        public string CountryCode { get; set;} = null!;



    }
}
