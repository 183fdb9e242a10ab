namespace Garlelio.Common.Constants;

public static class AppConstants
{
    /// <summary>
    /// Hub user roles, indexed by RoleTypes. Roles[0] (view configuration) gates the hardware,
    /// control-logic and tools menus and is compared against lower-cased role names, so the
    /// roles are lower-case.
    /// </summary>
    public static readonly string[] Roles = { "configview", "configedit", "dev", "generic" };

    public enum RoleTypes
    {
        ConfigView = 0,
        ConfigEdit = 1,
        Dev = 2,
        Generic = 3,
    }
}
