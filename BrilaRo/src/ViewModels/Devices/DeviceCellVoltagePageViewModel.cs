/*
 * Shows per-node cell voltages for the current device. Each arrival loads the device's details and
 * its cell nodes from the device manager, then swaps in the dashboard's display model if one was
 * passed, and only then subscribes to manager events, which are removed again on leaving. Cell
 * nodes are merged by NodeID, so a refresh updates existing rows in place instead of adding
 * duplicates. Event handlers run their work through InvokeOnMainThread before touching bound
 * properties.
 */
using System;
using System.Linq;
using Prism.Navigation;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using BrilaRo.Models;
using Garlelio.Common.Constants;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Managers.Interfaces;
using BrilaRo.Views;


namespace BrilaRo.ViewModels.Devices;

[SuppressMessage("ReSharper", "InconsistentNaming")]
public partial class DeviceCellVoltagePageViewModel : DeviceViewModelBase
{
    private readonly IDeviceManager _deviceManager;

    /// <summary>
    /// Created empty in Initialize and only ever added to or updated by GetCellNodeVoltages, so
    /// rows persist across refreshes for as long as the view model lives.
    /// </summary>
    [ObservableProperty] private ObservableCollection<CellNodeVoltageItemModel> _items;

    public DeviceCellVoltagePageViewModel(
        BaseServices baseServices,
        MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel,
        IMenuNavigationService menuNavigationService,
        IDeviceManager deviceManager
    ) : base(
        baseServices,
        menuViewViewModel,
        statusIconsViewModel,
        MenuSubItemType.CellVoltages,
        menuNavigationService
    )
    {
        _deviceManager = deviceManager;

        SupportLink = SupportLinks.DeviceDashboard;
    }

    protected override void Initialize(INavigationParameters parameters)
    {
        // Power status starts as Unavailable until device data or a cached dashboard model is
        // applied.
        DeviceDisplay = new DeviceDisplayModel
        {
            DevicePowerStatus = ControlStatePowerStatus.Unavailable
        };

        Items = new ObservableCollection<CellNodeVoltageItemModel>();
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        // Device info comes first so the title and DeviceDisplay are filled before the cached
        // dashboard, if present, replaces the whole DeviceDisplay object below.
        await GetDeviceInfoAsync();

        await GetCellNodeVoltages();

        if (parameters.ContainsKey(NavigationKeys.CachedDashboard))
            DeviceDisplay = parameters.GetValue<DeviceDisplayModel>(NavigationKeys.CachedDashboard);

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
        await NavigationService.NavigateAsync("../" + nameof(DeviceDashboardPage));
    }

    private async Task GetDeviceInfoAsync()
    {
        // Depends on AppContextManager.CurrentDevice already being set; its DeviceId selects the
        // device.
        var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);

        PageTitle = device.Name;

        DeviceDisplay.Map(device);
    }

    private async Task GetCellNodeVoltages()
    {
        // Each fetched node is wrapped in an item model and the list is materialised before
        // merging into Items.
        var fetchedCellNodes = (await _deviceManager.GetCellNodesAsync(AppContextManager.CurrentDevice.DeviceId))
            .Select(x => new CellNodeVoltageItemModel(x)).ToList();

        foreach (CellNodeVoltageItemModel node in fetchedCellNodes)
        {
            // Merge by NodeID: with Items holding nodes 1 and 2 and a fetch returning 2 and 3,
            // node 2 is remapped in place, node 3 is appended and node 1 stays.
            CellNodeVoltageItemModel existingNode = Items.FirstOrDefault(x => x.NodeID == node.NodeID);

            if (existingNode is not null)
                existingNode.Map(node.CellNodeItem);
            else
                Items.Add(node);
        }
    }

    private void OnCellNodesInfoReceived(object sender, EventArgs e)
    {
        // The refetch is run through InvokeOnMainThread, so Items, which the view binds to, is
        // changed there.
        InvokeOnMainThread(async () => await GetCellNodeVoltages());
    }

    private void OnDeviceDataUpdated(object sender, DeviceEntity e)
    {
        InvokeOnMainThread(() =>
        {
            // The data cache is mapped after the entity, so where both supply a value the cache's
            // is applied last; the connection state is then recomputed.
            DeviceDisplay.Map(e);

            DeviceDisplay.Map(AppContextManager.DataCache);

            UpdateDeviceConnection();
        });
    }

    private void OnLiveDisplayReceived(object sender, LiveDisplayStatusSchema schema)
    {
        InvokeOnMainThread(() =>
        {
            // Live display messages only update the device time on this page, then connection
            // state is re-evaluated.
            DeviceTime = schema.DeviceTime;

            UpdateDeviceConnection();
        });
    }
}
