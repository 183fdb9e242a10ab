/*
 * Holds a team name and id, without ResponseEntityBase's Status or IsSuccess.
 */
namespace Garlelio.Entities.Response
{
    public class TeamAddResponseEntity
    {
        public string TeamName { get; set; }
        public int TeamId { get; set; }
    }
}
