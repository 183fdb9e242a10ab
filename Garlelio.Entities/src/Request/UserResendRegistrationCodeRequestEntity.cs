using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Resend the registration code
    /// </summary>
    public class UserResendRegistrationCodeRequestEntity : IRequestEntity
    {
        /// <summary>
        /// The current user ID
        /// </summary>
        public string UserId { get; set; } = null!;


        /// <summary>
        /// The IP Address
        /// </summary>
        public string IpAddress { get; set; } = null!;


        /// <summary>
        /// The app sending request
        /// </summary>
        public string App { get; set; } = null!;

    }
}
