/*
 * Adds a list of TeamEntity items to the base Status and Message.
 */
using System.Collections.Generic;

namespace Garlelio.Entities.Response
{
    public class TeamListResponseEntity: ResponseEntityBase
    {
        public List<TeamEntity> Teams { get; set; }
    }
}
