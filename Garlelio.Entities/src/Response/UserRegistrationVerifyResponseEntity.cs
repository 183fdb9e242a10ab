/*
 * Adds only the verified user's id to Status and Message.
 */
namespace Garlelio.Entities.Response
{
    public class UserRegistrationVerifyResponseEntity : ResponseEntityBase
    {
        public string UserId { get; set; }
    }
}
