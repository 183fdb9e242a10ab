/*
 * Shows the current device's cell nodes as a list of bypass items and keeps that list in step with
 * the device manager. On each arrival it loads the device record into the page title and display
 * model, merges the node list into Items, then attaches three manager event handlers that
 * OnNavigatedFrom removes again. A node event re-reads the whole list, while device data and live
 * status events refresh the display and connection state, each on the main thread.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Managers;
using Garlelio.Managers.Interfaces;
using BrilaRo.Models;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Prism.Navigation;

namespace BrilaRo.ViewModels.Devices;

public partial class DeviceCellBypassChartPageViewModel : DeviceViewModelBase
{
    readonly IDeviceManager _deviceManager;
    /// <summary>
    /// Created empty in Initialize and only added to or updated in place here, never cleared, so a
    /// node missing from a later read stays listed.
    /// </summary>
    [ObservableProperty] private ObservableCollection<CellNodeBypassItemModel> _items;

    public DeviceCellBypassChartPageViewModel(BaseServices baseServices, MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService,
        IDeviceManager deviceManager) :
        base(baseServices, menuViewViewModel, statusIconsViewModel, Garlelio.Common.Enums.MenuSubItemType.Dashboard,
            menuNavigationService)
    {
        _deviceManager = deviceManager;
        SupportLink = Garlelio.Common.Constants.SupportLinks.DeviceDashboard;
    }

    protected override void Initialize(INavigationParameters parameters)
    {
        // Starts with power status Unavailable until device data has been mapped in.
        DeviceDisplay = new DeviceDisplayModel
        {
            DevicePowerStatus = Garlelio.Core.ToolkitBase.Data.Types.Enums.ControlStatePowerStatus.Unavailable
        };
        Items = new ObservableCollection<CellNodeBypassItemModel>();
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        await GetDeviceInfoAsync();
        await GetCellNodes();
        // Runs after the device fetch, so a cached dashboard passed in the parameters replaces the
        // model that GetDeviceInfoAsync just filled.
        if (parameters.ContainsKey("CachedDashboard"))
            DeviceDisplay = parameters.GetValue<DeviceDisplayModel>("CachedDashboard");

        // Handlers are attached on every arrival, as OnNavigatedFrom detaches them every time the
        // page is left.
        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
        _deviceManager.LiveDisplayStatusReceived += OnLiveDisplayReceived;
        _deviceManager.CellNodesInfoReceived += OnCellNodesInfoReceived;
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
        _deviceManager.LiveDisplayStatusReceived -= OnLiveDisplayReceived;
        _deviceManager.CellNodesInfoReceived -= OnCellNodesInfoReceived;
    }

    [RelayCommand]
    private async Task NavigateBack()
    {
        await NavigationService.NavigateAsync("../DeviceDashboardPage");
    }

    private async Task GetDeviceInfoAsync()
    {
        var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
        PageTitle = device.Name;
        DeviceDisplay.Map(device);
    }

    private async Task GetCellNodes()
    {
        var nodes = (await _deviceManager.GetCellNodesAsync(AppContextManager.CurrentDevice.DeviceId))
            .Select(x => new CellNodeBypassItemModel(x)).ToList();
        foreach (var node in nodes)
        {
            // Matches by NodeID: a node already shown is updated through Map, so its bound item
            // stays the same object, and a new one is appended. If the read returns ids 1 and 2
            // while Items holds 2 and 3, item 2 is updated, 1 is added and 3 is kept.
            var existingItem = Items.FirstOrDefault(x => x.NodeID == node.NodeID);
            if (existingItem != null) existingItem.Map(node.CellNodeItem);
            else Items.Add(node);
        }
    }

    private void OnCellNodesInfoReceived(object sender, EventArgs e)
    {
        // The event arguments carry nothing used here; the full node list is fetched again and
        // merged.
        InvokeOnMainThread(async () => { await GetCellNodes(); });
    }

    private void OnDeviceDataUpdated(object sender, DeviceEntity e)
    {
        InvokeOnMainThread(() =>
        {
            DeviceDisplay.Map(e);
            DeviceDisplay.Map(AppContextManager.DataCache);
            UpdateDeviceConnection();
        });
    }

    private void OnLiveDisplayReceived(object sender, Garlelio.Core.ToolkitBase.Data.Schema.LiveDisplayStatusSchema schema)
    {
        InvokeOnMainThread(() =>
        {
            DeviceTime = schema.DeviceTime;
            UpdateDeviceConnection();
        });
    }
}
