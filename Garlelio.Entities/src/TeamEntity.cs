/*
 * Describes a team with name, id, access and description strings, its notifications, and two
 * DeviceSocEntity values named Max and Min.
 */
using System.Collections.Generic;

namespace Garlelio.Entities
{
    public class TeamEntity
    {
        public string TeamName { get; set; }
        public int TeamId { get; set; }
        public string Access { get; set; }
        public string Desc { get; set; }

        public List<NotificationEntity> Notifications { get; set; }
        public DeviceSocEntity Max { get; set; }
        public DeviceSocEntity Min { get; set; }
    }
}
