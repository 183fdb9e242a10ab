/*
 * Names of the app's pages and dialogs as string constants, so navigation calls share one
 * spelling; ViewModelBase opens ConnectionSelection modally and reaches WifiDeviceSelection,
 * TeamList and Login with a "../" prefix.
 */
namespace BrilaRo.Presenters;

/// <summary>
/// Each value is the key passed to navigation, which Prism resolves against the name a view is
/// registered under.
/// </summary>
public static class ViewNames
{
    public const string Welcome = "WelcomePage";
    public const string ConnectionSelection = "ConnectionSelectionPage";
    public const string WifiDeviceSelection = "WifiDeviceSelectionPage";
    /// <summary>
    /// Target after choosing MQTT when no remembered login with a user id exists.
    /// </summary>
    public const string Login = "LoginPage";
    public const string Registration = "RegistrationPage";
    public const string Verification = "VerificationPage";
    public const string ForgotPassword = "ForgotPasswordPage";
    /// <summary>
    /// Target after choosing MQTT with a remembered login; it receives the "LoadedTeams" parameter.
    /// </summary>
    public const string TeamList = "TeamListPage";
    public const string TeamDeviceList = "TeamDeviceListPage";
    public const string Tools = "ToolsPage";
    public const string UserPreferences = "UserPreferencesPage";
    public const string DeviceDashboard = "DeviceDashboardPage";
    public const string DeviceCellVoltages = "DeviceCellVoltagesPage";
    public const string DeviceCellTemperatures = "DeviceCellTemperaturesPage";
    public const string DeviceCellBypassChart = "DeviceCellBypassChartPage";
    public const string SystemHardware = "SystemHardwarePage";
    public const string CellMonitorHardware = "CellMonitorHardwarePage";
    public const string ShuntHardware = "ShuntHardwarePage";
    public const string ExpansionHardware = "ExpansionHardwarePage";
    public const string IntegrationHardware = "IntegrationHardwarePage";
    public const string CriticalControl = "CriticalControlPage";
    public const string ChargeControl = "ChargeControlPage";
    public const string DischargeControl = "DischargeControlPage";
    public const string StateOfChargeControl = "StateOfChargeControlPage";
    public const string ThermalControl = "ThermalControlPage";
    public const string RemoteComms = "RemoteCommsPage";
    public const string SchedulerControl = "SchedulerControlPage";
    public const string SetupWizard = "SetupWizardPage";
    public const string DataCache = "DataCachePage";
    /// <summary>
    /// Unlike the other page entries, this constant's own name keeps the "Page" suffix.
    /// </summary>
    public const string IdleWarningPage = "IdleWarningPage";
    public const string TimeSync = "TimeSyncPage";
    public const string DeviceSync = "DeviceSyncPage";
    /// <summary>
    /// These four names end in "Dialog" instead of "Page" and match by name the numpad, PIN code,
    /// picker and shunt-metrics dialogs that IAppDialogService declares.
    /// </summary>
    public const string NumpadDialog = "NumpadDialog";
    public const string PinCodeDialog = "PinCodeDialog";
    public const string PickerDialog = "PickerDialog";
    public const string ShuntMetricsDialog = "ShuntMetricsDialog";
    public const string Controls = "ControlsPage";
    public const string ListSelection = "ListSelectionPage";
}
