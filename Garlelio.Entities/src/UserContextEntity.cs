/*
 * Holds a user's id, email and role names; each Is flag casts a RoleTypes value to int, indexes
 * AppConstants.Roles with it, and checks Roles for an exact, case-sensitive match of that name.
 */
using Garlelio.Common.Constants;
using System.Linq;

namespace Garlelio.Entities
{
    public class UserContextEntity
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string[] Roles { get; set; }

        public bool IsDev => Roles.Contains(AppConstants.Roles[(int)AppConstants.RoleTypes.Dev]);
        public bool IsConfigView => Roles.Contains(AppConstants.Roles[(int)AppConstants.RoleTypes.ConfigView]);
        public bool IsConfigEdit => Roles.Contains(AppConstants.Roles[(int)AppConstants.RoleTypes.ConfigEdit]);
        public bool IsGeneric => Roles.Contains(AppConstants.Roles[(int)AppConstants.RoleTypes.Generic]);
    }
}
