namespace Garlelio.Common.Constants;

public static class AppConstants
{
    /// <summary>
    /// Hub user roles, indexed by RoleTypes. Roles[0] is compared against lower-cased role
    /// names, so the roles are lower-case.
    /// </summary>
    public static readonly string[] Roles = { "dev", "configview", "configedit", "generic" };

    public enum RoleTypes
    {
        Dev = 0,
        ConfigView = 1,
        ConfigEdit = 2,
        Generic = 3,
    }
}
