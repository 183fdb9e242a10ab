/*
 * Byte-backed factory sub-task codes; None is 0, values 4 and 5 are unused, and the rest run 1–3
 * and 6–18.
 */
namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum FactorySubTasks : byte
{
    None = 0,
    ResetFactoryAll = 1,
    SaveHwVerSerialNo = 2,
    DeleteAllDailySession = 3,
    DirectUsbToCMU = 6,
    DirectUsbToWifi = 7,
    DirectUsbToWifiProg = 8,
    DirectUsbToShunt = 9,
    DeleteAllQuickSession = 10,
    SaveDataPresetNo = 11,
    ShuntPollerToIdle = 12,
    ShuntPollerToNormal = 13,
    TripWatchdog = 14,
    FetchFactoryInfo = 15,
    NewTechAuthKey = 16,
    FactorySave = 17,
    FactoryRecover = 18,
}
