/*
 * Numbers technician sub-tasks as bytes 0 to 20 in a gapless run, with None at 0 as the no-task
 * value. The blank lines between groups do not affect any value.
 */
namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

/// <summary>
/// Being byte-backed, any added task must take an unused value no higher than 255.
/// </summary>
public enum TechnicianSubTasks : byte {
    None = 0,
    SystemTimeSync = 1,
    SystemReboot = 2,
    ModifyAuthMode = 3,
    ModifyAuthKey = 4,
    ResetToDefault = 5,

    ResetLifetimeCounters = 6,
    ResetDailySession = 7,
    AppendDailySession = 8,
    JoinWifiAP = 9,

    ModifySocToFull = 10,
    ModifySocToEmpty = 11,
    ModifySocToX = 12,
    ModifySocCount = 13,
    CollectCellmonStatus = 14,
    ManualCellmonLed = 15,
    ManualCellmonBypass = 16,
    ModifyBypassOutcome = 17,
    ModifyWizardRecentTime = 18,
    AppendQuickSession = 19,
    WifiRadioStatus = 20
}
