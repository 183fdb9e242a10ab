using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Handle forgotten password
    /// </summary>
    public class UserForgotPasswordRequestEntity : IRequestEntity
    {
        /// <summary>
        /// The email.
        /// </summary>
        public string Email { get; set; } = null!;


        /// <summary>
        /// The serial number.
        /// </summary>
        public string? SerialNo { get; set; } = null!;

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
