namespace Garlelio.Common.Enums;

/// <summary>
/// The environment the app reports to the hub at login (Env = "mob").
/// </summary>
public enum AppEnvironment
{
    mob,
}
