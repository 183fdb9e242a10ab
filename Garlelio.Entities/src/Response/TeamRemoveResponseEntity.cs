/*
 * Carries only the inherited Status, Message and computed IsSuccess.
 */
namespace Garlelio.Entities.Response
{
    public class TeamRemoveResponseEntity : ResponseEntityBase
    {
    }
}
