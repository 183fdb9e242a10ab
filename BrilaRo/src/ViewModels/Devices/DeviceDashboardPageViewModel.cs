/*
 * Drives the device dashboard. On the first arrival, while Device is still null, it clears the
 * data cache, loads the device, sets up the MQTT current device, subscribes device topics and
 * event handlers, and requests a fetch. Later arrivals only reattach and restart the timer. Each
 * timer tick refreshes device time, status title and connection state, and forces power status to
 * Unavailable while disconnected. Leaving always stops the timer; topics and handlers are released
 * only on Back or Destroy. Chart commands pass the current DeviceDisplay under CachedDashboard so
 * the chart page can show it at once.
 */
using System;
using Prism.Navigation;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Garlelio.Common.Constants;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Managers.Interfaces;
using BrilaRo.Views;

namespace BrilaRo.ViewModels.Devices;

[SuppressMessage("ReSharper", "InconsistentNaming")]
public partial class DeviceDashboardPageViewModel : DeviceViewModelBase
{
    private readonly IDeviceManager _deviceManager;
    private readonly ITimer _timer;
    private readonly ILiveDisplayStatusSchema _liveDisplayStatusSchema;

    [ObservableProperty] private DeviceEntity _device;

    private volatile bool _nodeUpdating = false;

    public DeviceDashboardPageViewModel(
        BaseServices baseServices,
        MenuViewViewModel menuViewViewModel,
        StatusIconsViewModel statusIconsViewModel,
        IDeviceManager deviceManager,
        IMenuNavigationService menuNavigationService,
        ILiveDisplayStatusSchema liveDisplayStatusSchema, ITimer timer)
        : base(
            baseServices, menuViewViewModel,
            statusIconsViewModel,
            MenuSubItemType.Dashboard,
            menuNavigationService)
    {
        _deviceManager = deviceManager;

        SupportLink = SupportLinks.DeviceDashboard;
        _liveDisplayStatusSchema = liveDisplayStatusSchema;
        _timer = timer;
        // The interval is set once here; Start and Stop on navigation reuse it.
        _timer.SetInterval(1000);
    }

    protected override void Initialize(INavigationParameters parameters)
    {
        base.Initialize(parameters);

        DeviceDisplay = new DeviceDisplayModel
        {
            DevicePowerStatus = ControlStatePowerStatus.Unavailable
        };
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        // Attached on every arrival and detached in OnNavigatedFrom, so the tick handler is never
        // added twice.
        _timer.Tick += TimerOnTick;

        // Null Device marks the first arrival of this instance; Device is set below, so coming
        // back from another page skips the reload and resubscription.
        if (Device is null)
        {
            // Cleared before the device's topics are subscribed, so the cache starts empty for
            // this device.
            AppContextManager.ResetDataCache();

            DeviceEntity device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);

            AppContextManager.SetMqttSetupCurrentDevice();

            PageTitle = device.Name;

            Device = device;

            DeviceDisplay.Map(device);

            // Topics and handlers are in place before FetchAsync, so updates that follow the fetch
            // reach OnDeviceDataUpdated and OnLiveDisplayReceived.
            _deviceManager.SubscribeDeviceTopics();

            _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
            _deviceManager.LiveDisplayStatusReceived += OnLiveDisplayReceived;

            // Fetch updates
            await _deviceManager.FetchAsync();
        }

        // CurrentDevice may be null here, giving an empty title; later timer ticks replace it with
        // DeviceDisplay.SystemName.
        SetStatusTitle(AppContextManager.CurrentDevice?.Name ?? "");

        _timer.Start();
    }

    private void OnLiveDisplayReceived(object sender, LiveDisplayStatusSchema e)
    {
        InvokeOnMainThread(async () =>
        {
            DeviceDisplay.Map(e);
        });
    }

    private void OnDeviceDataUpdated(object sender, DeviceEntity e)
    {
        InvokeOnMainThread(() =>
        {
            // The cache is mapped after the entity, so where both supply a value the cache's is
            // applied last.
            DeviceDisplay.Map(e);

            DeviceDisplay.Map(AppContextManager.DataCache);
        });
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);

        // The timer is stopped on every departure, whatever the navigation mode.
        _timer.Stop();

        _timer.Tick -= TimerOnTick;

        // Topics and handlers stay active when moving forward to a chart. They are released when
        // leaving by Back, and the handlers also when the page is destroyed.
        if (parameters.GetNavigationMode() != NavigationMode.Back)
            return;

        _deviceManager.UnsubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
        _deviceManager.LiveDisplayStatusReceived -= OnLiveDisplayReceived;
    }

    protected override void Destroy()
    {
        // A chart or menu page that replaces the dashboard keeps the topics, but this page's
        // handlers go with it.
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;
        _deviceManager.LiveDisplayStatusReceived -= OnLiveDisplayReceived;
    }

    [RelayCommand]
    private async Task NavigateBack()
    {
        // Tells the previous page, through LoadedDevices = true, that it is being returned to from
        // a device dashboard.
        NavigationParameters goBackParams = new() { { NavigationKeys.LoadedDevices, true } };

        await NavigationService.GoBackAsync(goBackParams);
    }

    [RelayCommand]
    private async Task SelectVoltage()
    {
        await NavigateToChart("DeviceCellVoltagesPage");
    }

    [RelayCommand]
    private async Task SelectTemperature()
    {
        await NavigateToChart(nameof(DeviceCellTemperaturesPage));
    }

    [RelayCommand]
    private async Task SelectBypassChart()
    {
        await NavigateToChart(nameof(DeviceCellBypassChartPage));
    }

    private async Task NavigateToChart(string page)
    {
        NavigationParameters parameters = new()
        {
            { NavigationKeys.CachedDashboard, DeviceDisplay }
        };

        // The route is recorded in the app context in the same relative form used for navigation.
        AppContextManager.SetCurrentPage($"../{page}");

        await NavigationService.NavigateAsync($"../{page}", parameters);
    }
    
    private void TimerOnTick(object sender, EventArgs e)
    {
        InvokeOnMainThread(() =>
        {
            // Device time is read from the cached heartbeat on each tick rather than from live
            // display messages.
            DeviceTime = AppContextManager.DataCache.RecentHeartbeat.DeviceTime;

            SetStatusTitle(DeviceDisplay.SystemName ?? "");

            UpdateDeviceConnection();

            // While connected the current power status is kept; once disconnected it becomes
            // Unavailable and stays so until a later mapping sets it again.
            DeviceDisplay.DevicePowerStatus = DeviceConnected
                ? DeviceDisplay.DevicePowerStatus
                : ControlStatePowerStatus.Unavailable;
        });
    }
}
