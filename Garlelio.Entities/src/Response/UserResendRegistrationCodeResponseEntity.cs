/*
 * Adds the user id to the inherited Status, Message and IsSuccess.
 */
namespace Garlelio.Entities.Response
{
    public class UserResendRegistrationCodeResponseEntity : ResponseEntityBase
    {
        public string UserId { get; set; }
    }
}
