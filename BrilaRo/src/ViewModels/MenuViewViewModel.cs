/*
 * Builds and tracks the side menu for a page. Init records which page the menu belongs to and
 * reads the user, team and connection from the app context. It then builds the grouped entries and
 * marks the one matching that page. Choosing an entry runs SelectMenuItem, which is enabled only
 * when a device is selected or the entry is exempt, and passes the item to the NavigateToItem
 * callback set by the host. Device and team events update the bound properties, and Dispose
 * removes the device-data handler.
 */
using System.Windows.Input;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.Rx;

namespace BrilaRo.ViewModels;

public partial class MenuViewViewModel : ObservableObject, IDisposable
{
    #region Fields

    private readonly IAppContextManager _appContextManager;
    private readonly IAppDialogService _appDialogService;
    private readonly IDeviceManager _deviceManager;
    private readonly IAuthManager _authManager;
    private readonly IMenuNavigationService _menuNavigationService;

    /// <summary>
    /// SetMenu replaces this list as a whole, so the binding gets one change notification per
    /// rebuild.
    /// </summary>
    [ObservableProperty] private List<GroupedMenuItems> _groupedMenuItems = new();
    [ObservableProperty] private string? _userID;
    [ObservableProperty] private MenuItemModel? _selectedMenuItem;
    [ObservableProperty] private bool _isWeb;
    [ObservableProperty] private UserContextEntity? _user;
    /// <summary>
    /// A change here re-evaluates CanNavigate, so entries are enabled or disabled as soon as a
    /// device is selected or cleared.
    /// </summary>
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(SelectMenuItemCommand))] private bool _hasSelectedDevice;
    [ObservableProperty] private string? _currentTeam;
    [ObservableProperty] private DeviceDisplayModel _deviceDisplay = new DeviceDisplayModel();
    [ObservableProperty] private bool _isPageBusy;
    
    #endregion

    public MenuViewViewModel(IAppContextManager appContextManager, IAppDialogService appDialogService,
        IDeviceManager deviceManager, IAuthManager authManager, IMenuNavigationService menuNavigationService)
    {
        _appContextManager = appContextManager;
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _authManager = authManager;
        _menuNavigationService = menuNavigationService;

        // The flag is set through MainThread so the command-state refresh it triggers runs on the
        // UI thread.
        _appContextManager.SelectedDeviceChanged += delegate(DeviceEntity? device)
        {
            MainThread.InvokeOnMainThreadAsync(() => { HasSelectedDevice = device != null; });
        };

        _appContextManager.SelectedTeamChanged += team => { SetCurrentTeam(team?.TeamName); };

        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
        
        // The ??= attaches this handler only when none is set yet. If several menu view models are
        // created, the first one keeps handling forced logouts.
        _authManager.UserForcedLogoutReceived ??= ForceLogout;

    }
    
    /// <summary>
    /// A forced logout for any user other than the current one is ignored.
    /// </summary>
    private void ForceLogout(UserForcedLogoutResponse e)
    {
        if (e.UserId == _appContextManager.CurrentUser?.UserId)
        {
            _menuNavigationService.LogoutUser();
        }
    }
    
    #region Properties

    /// <summary>
    /// Set by Init. SelectMenuItem compares against it so choosing the page already shown does not
    /// navigate again.
    /// </summary>
    public MenuSubItemType ItemType { get; private set; }

    #endregion

    #region Commands

    [RelayCommand(CanExecute = nameof(CanNavigate))]
    private async Task SelectMenuItem(MenuItemModel item)
    {
        // Choosing the current page's entry skips the busy flag and navigation entirely.
        if (item.SubItemType != ItemType)
        {
            IsPageBusy = true;
            SetSelectedMenuItem(item);
            // The host must assign NavigateToItem before this command runs. IsPageBusy stays true
            // until the returned task completes.
            await NavigateToItem!.Invoke(item);
            IsPageBusy = false;
        }
    }

    /// <summary>
    /// A null item can never execute. Team list and user preferences stay usable without a device,
    /// and every other entry needs HasSelectedDevice. For example, with no device the Device entry
    /// is disabled while TeamList is enabled.
    /// </summary>
    private bool CanNavigate(MenuItemModel? item)
    {
        if (item == null)
        {
            return false;
        }
        
        var excludeFromHasSelectedDevice = new List<MenuSubItemType>
        {
            MenuSubItemType.TeamList,
            MenuSubItemType.UserPreferences
        };

        return HasSelectedDevice ||
               excludeFromHasSelectedDevice.Contains(item.SubItemType);
    }
    
    #endregion

    #region Private Methods

    private void SetSelectedMenuItem(MenuItemModel item)
    {
        // Entries are matched by Name rather than by reference, and each entry is explicitly set
        // to selected or unselected.
        foreach (var g in from grp in GroupedMenuItems select grp)
        {
            g.ForEach(i => i.Selected(item?.Name == i.Name));
        }

        SelectedMenuItem?.Selected(true);
    }

    #endregion

    #region Public Methods

    public ICommand? Logout { get; set; }

    /// <summary>
    /// Declared as non-null but starts unset, so it must be assigned before any entry is chosen.
    /// </summary>
    public Func<MenuItemModel, Task> NavigateToItem { get; set; } = null!;

    /// <summary>
    /// IsWeb is set before SetCurrentTeam and SetMenu because both read it. HasSelectedDevice
    /// starts false, so device-bound entries stay disabled until the lookup below confirms a
    /// device.
    /// </summary>
    public void Init(MenuSubItemType itemType)
    {
        ItemType = itemType;
        IsWeb = _appContextManager.CurrentConnection == TransportModes.MQTT;
        UserID = _appContextManager.LoggedInUserId;
        User = _appContextManager.CurrentUser;
        SetCurrentTeam(_appContextManager.CurrentTeam?.TeamName);
        HasSelectedDevice = false;

        if (_appContextManager.CurrentDevice != null)
        {
            // The lookup runs in the background, and Init builds the menu without waiting for it.
            _deviceManager.GetDeviceAsync(_appContextManager.CurrentDevice.DeviceId)
                .ContinueWith(task =>
                {
                    var device = task.Result;
                    if (device != null)
                    {
                        MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            DeviceDisplay.Map(device);
                            // A lookup that ends after the device was cleared leaves the items off.
                            HasSelectedDevice = _appContextManager.CurrentDevice != null;
                        });
                    }
                });
        }
        SetMenu(itemType);
    }
    
    public void Dispose()
    {
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
    }

    #endregion

    private void OnDeviceDataUpdated(object? sender, DeviceEntity e)
    {
        // Only the display model is refreshed here, and HasSelectedDevice is left unchanged.
        MainThread.InvokeOnMainThreadAsync(() => { DeviceDisplay.Map(e); });
    }

    /// <summary>
    /// Telemetry always comes first. On an MQTT connection, Hardware, Control Logic and Tools are
    /// added only if some lowercased role contains AppConstants.Roles[0]. On any other connection
    /// they are always added, which gives four groups.
    /// </summary>
    private List<GroupedMenuItems> GetMenuItems()
    {
        var items = new List<GroupedMenuItems>();

        items.Add(ShowAdvanceMenusTelemetry());

        if (IsWeb)
        {
            if (_appContextManager.CurrentUser.Roles.Any(x => x.ToLower().Contains(AppConstants.Roles[0]))) 
            {
                ShowAdvancedMenus(items);
            }
        }

        if (!IsWeb)
        {
            ShowAdvancedMenus(items);
        }
        
        return new List<GroupedMenuItems>(items);
    }


    private void ShowAdvancedMenus(ICollection<GroupedMenuItems> item)
    {
        item.Add(ShowAdvanceMenusHardware());
        item.Add(ShowAdvanceMenusControlLogic());
        item.Add(ShowAdvanceMenusTools());
    }

    private GroupedMenuItems ShowAdvanceMenusTelemetry() => new GroupedMenuItems("Telemetry", new List<MenuItemModel>
    {
        new(MenuSubItemType.Device, "menu_device"),
        new(MenuSubItemType.TelemetryVolt, "menu_telemetry_volt"),
        new(MenuSubItemType.TelemetryTemp, "menu_telemetry_temp"),
        new(MenuSubItemType.TelemetryBypass, "menu_telemetry_bypass")
    });

    private GroupedMenuItems ShowAdvanceMenusHardware() => new GroupedMenuItems("Hardware", new List<MenuItemModel>
    {
        new(MenuSubItemType.SystemHardware, "menu_system_hardware"),
        new(MenuSubItemType.CellMonHardware, "menu_cell_monitor_hardware"),
        new(MenuSubItemType.ShuntHardware, "menu_shunt_hardware"),
        new(MenuSubItemType.ExpansionHardware, "menu_expansion_hardware"),
        new(MenuSubItemType.IntegrationHardware, "menu_integration_hardware"),
        new(MenuSubItemType.TimeSync, "menu_time_sync"),
        new(MenuSubItemType.DeviceSync, "menu_device_sync")
    });

    private GroupedMenuItems ShowAdvanceMenusControlLogic()
    {
        var group = new GroupedMenuItems("Control Logic", new List<MenuItemModel>
        {
            new(MenuSubItemType.CriticalControl, "menu_critical_control"),
            new(MenuSubItemType.ChargeControl, "menu_charge_control"),
            new(MenuSubItemType.DischargeControl, "menu_discharge_control"),
            new(MenuSubItemType.ThermalControl, "menu_thermal_control"),
            new(MenuSubItemType.RemoteCommControl, "menu_remote_comss"),
            new(MenuSubItemType.SocLimitControl, "menu_soc_limit_control"),
        });

        // The scheduler entry is added only when the cached system setup enables it, so Control
        // Logic holds six or seven entries.
        if (_appContextManager.DataCache.SystemSetup.ShowScheduler)
        {
            group.Add(new MenuItemModel(MenuSubItemType.SchedulerControl, "menu_scheduler_control"));
        }

        return group;
    }

    private GroupedMenuItems ShowAdvanceMenusTools() => new GroupedMenuItems("Tools", new List<MenuItemModel>
    {
        new(MenuSubItemType.DataCacheReset, "menu_data_cache"),
        new(MenuSubItemType.DataCache, "menu_data_cache"),
    });

    private GroupedMenuItems ShowAdvanceMenusConnection() => new GroupedMenuItems("Connection", new List<MenuItemModel>
    {
        new (MenuSubItemType.TeamList, "menu_team_list")
    });

    private void SetMenu(MenuSubItemType type = MenuSubItemType.Device)
    {
        GroupedMenuItems = GetMenuItems();
        // All groups are flattened and the first entry of the requested type is taken. If none
        // matches, SelectedMenuItem becomes null.
        SelectedMenuItem = GroupedMenuItems.SelectMany(x => x).FirstOrDefault(x => x.SubItemType == type);
        SetSelectedMenuItem(SelectedMenuItem!);
    }

    private void SetCurrentTeam(string? team)
    {
        // A team name is shown only on MQTT. For example, web with a null team gives an empty
        // string, and a non-web connection gives an empty string whatever the team is.
        CurrentTeam = !IsWeb ? string.Empty : team ?? string.Empty;
    }
}
