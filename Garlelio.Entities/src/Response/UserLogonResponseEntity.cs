/*
 * Adds the logged-on user's id, email and role names to the base result.
 */
namespace Garlelio.Entities.Response
{
    public class UserLogonResponseEntity : ResponseEntityBase
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string[] Roles { get; set; }
    }
}
