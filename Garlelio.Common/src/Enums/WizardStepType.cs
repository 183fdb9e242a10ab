namespace Garlelio.Common.Enums;

/// <summary>
/// The tab the setup wizard shows.
/// </summary>
public enum WizardStepType
{
    StageFinal = 1,
}
