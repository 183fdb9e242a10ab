/*
 * Because the aliases share a value, ToString or Enum.GetName may return any of that value's names
 * rather than the one written. A switch can list only one alias per value, since two would be
 * duplicate case labels. Parsing any alias name yields the shared value.
 */
using System.ComponentModel;

namespace Garlelio.Common.Enums;

/// <summary>
/// Menu entries and the pages they open. The menu (MenuViewViewModel), the router
/// (MenuNavigationService) and the page view models name the same page differently, so those
/// names are one member under several names: same value, same description (the menu text).
/// Values are stored as ints in the preferences ("MenuItemTypeValue"): keep them stable.
/// </summary>
public enum MenuSubItemType
{
    /// <summary>
    /// Value 0, so default(MenuSubItemType) and an unset field read as Device.
    /// </summary>
    [Description("Device")] Device = 0,
    [Description("Device")] Dashboard = Device,

    [Description("Cell voltages")] TelemetryVolt = 1,
    [Description("Cell voltages")] CellVoltages = TelemetryVolt,

    [Description("Cell temperatures")] TelemetryTemp = 2,
    [Description("Cell temperatures")] CellTemperatures = TelemetryTemp,
    /// <summary>
    /// Three names for value 2, and each must stay equal to TelemetryTemp and carry the same
    /// description.
    /// </summary>
    [Description("Cell temperatures")] DeviceCellTempInfoPage = TelemetryTemp,

    [Description("Bypass consumption")] TelemetryBypass = 3,
    [Description("Bypass consumption")] BypassConsumption = TelemetryBypass,

    [Description("System hardware")] SystemHardware = 4,
    [Description("System hardware")] Status_System = SystemHardware,

    [Description("Cell monitor hardware")] CellMonHardware = 5,
    [Description("Cell monitor hardware")] CellMonitorHardware = CellMonHardware,
    [Description("Cell monitor hardware")] ConfigCellMonHardware = CellMonHardware,

    [Description("Shunt hardware")] ShuntHardware = 6,
    [Description("Shunt hardware")] ConfigHardwareShunt = ShuntHardware,

    [Description("Expansion hardware")] ExpansionHardware = 7,
    [Description("Expansion hardware")] ExpansionsHardware = ExpansionHardware,
    /// <summary>
    /// A name added for an existing page must be set to the base member, not to a new number, or it
    /// becomes a separate menu entry.
    /// </summary>
    [Description("Expansion hardware")] ExpansionSetups = ExpansionHardware,

    [Description("Integration hardware")] IntegrationHardware = 8,
    [Description("Integration hardware")] Integration = IntegrationHardware,

    [Description("Time sync")] TimeSync = 9,
    [Description("Time sync")] MenuItem_TimeSync = TimeSync,

    [Description("Device sync")] DeviceSync = 10,
    [Description("Device sync")] MTT_DEVICE_SYNC = DeviceSync,

    /// <summary>
    /// It has no alias, like DischargeControl, DataCacheReset, Tools, SetupWizard, ShuntMetrics and
    /// PB, each of which has a single name.
    /// </summary>
    [Description("Critical control")] CriticalControl = 11,

    [Description("Charge control")] ChargeControl = 12,
    [Description("Charge control")] ConfigControlCharge = ChargeControl,

    [Description("Discharge control")] DischargeControl = 13,

    [Description("Thermal control")] ThermalControl = 14,
    [Description("Thermal control")] Config_ThermalControl = ThermalControl,

    [Description("Remote comms control")] RemoteCommControl = 15,
    [Description("Remote comms control")] RemoteComms = RemoteCommControl,

    [Description("SoC limit control")] SocLimitControl = 16,
    [Description("SoC limit control")] StateOfChargeControl = SocLimitControl,
    [Description("SoC limit control")] ConfigControlSoCLimit = SocLimitControl,

    [Description("Scheduler control")] SchedulerControl = 17,
    [Description("Scheduler control")] Scheduler = SchedulerControl,
    [Description("Scheduler control")] ControlSchedule = SchedulerControl,

    [Description("Data cache")] DataCache = 18,
    [Description("Data cache")] MTT_CACHE_DATA = DataCache,

    /// <summary>
    /// It has its own value, 19, and is not an alias of DataCache (18).
    /// </summary>
    [Description("Data cache reset")] DataCacheReset = 19,

    [Description("Team list")] TeamList = 20,
    [Description("Team list")] RemoteDevices = TeamList,
    [Description("Team list")] TeamScreen = TeamList,

    [Description("User preferences")] UserPreferences = 21,
    [Description("User preferences")] Settings = UserPreferences,

    /// <summary>
    /// This is a separate enum from MenuItemType, whose Tools group has value 3 there, not 22.
    /// </summary>
    [Description("Tools")] Tools = 22,

    [Description("Setup wizard")] SetupWizard = 23,

    [Description("Shunt metrics")] ShuntMetrics = 24,

    /// <summary>
    /// This is the highest value, 25. Since stored ints must stay stable, a new page takes the next
    /// free number rather than renumbering.
    /// </summary>
    [Description("PB")] PB = 25,
}
