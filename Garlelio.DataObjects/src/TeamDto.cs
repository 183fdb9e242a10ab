/*
 * Stores one row per user and team, with indexed UserId and TeamId plus TeamName, Access and Desc
 * strings.
 */
using Garlelio.DataObjects.Base;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("Teams")]
    public class TeamDto : DataObjectBase
    {
        [Indexed]
        public string UserId { set; get; }

        [Indexed]
        public int TeamId { set; get; }

        public string TeamName { set; get; }

        public string Access { set; get; }

        public string Desc { set; get; }
    }
}
