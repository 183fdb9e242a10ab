/*
 * Adds the registered user's id and email to the base result fields.
 */
namespace Garlelio.Entities.Response
{
    public class UserRegistrationResponseEntity : ResponseEntityBase
    {
        public string UserId { get; set; }
        public string Email { get; set; }
    }
}
