using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Entities.Request
{
    /// <summary>
    /// Verify the registration code received
    /// </summary>
    public class UserRegistrationVerifyRequestEntity : IRequestEntity
    {
        /// <summary>
        /// The User id.
        /// </summary>
        public string UserId { get; set; } = null!;

        /// <summary>
        /// The <see cref="RegistrationCode"/>.
        /// </summary>
        public int RegistrationCode { get; set;}

    }
}
