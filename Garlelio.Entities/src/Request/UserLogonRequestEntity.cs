using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Submit to server to get the current user Profile
    /// </summary>
    public class UserLogonRequestEntity : IRequestEntity
    {

        /// <summary>
        /// The current user ID
        /// </summary>
        public string UserId { get; set; } = null!;

        /// <summary>
        /// The <see cref="Password"/>.
        /// </summary>
        public string Password { get; set; } = null!;

        /// <summary>
        /// The IP Address
        /// </summary>
        public string IpAddress { get; set; } = null!;


        /// <summary>
        /// The app sending request
        /// </summary>
        public string App { get; set; } = null!;


        /// <summary>
        /// Encrypted password
        /// </summary>
        public string PwdE { get; set; } = null!;

        /// <summary>
        /// The current build environment
        /// </summary>
        public string Env { get; set; } = null!;


    }
}
