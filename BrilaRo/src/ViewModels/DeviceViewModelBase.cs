/*
 * Base for device pages. It holds the display model, edit and view permissions, the transport mode
 * and the device connection state. On every arrival it resets the session idle monitor and sets
 * permissions: over MQTT they come from the current user's roles, and otherwise both are granted.
 * Derived pages call UpdateDeviceConnection from their handlers. SwitchDevice clears the current
 * device and connection, then routes to the selection page for the active transport.
 */
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using Garlelio.Entities;
using BrilaRo.Base;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;

namespace BrilaRo.ViewModels
{
    public partial class DeviceViewModelBase : ViewModelBase
    {
        [ObservableProperty]
        private bool _allowEdit;

        [ObservableProperty]
        private bool _allowView;

        [ObservableProperty]
        private DeviceEntity _selectedDevice;

        [ObservableProperty]
        private DeviceDisplayModel _deviceDisplay = new();

        [ObservableProperty]
        private TransportModes _transportMode;

        [ObservableProperty]
        private bool _deviceConnected;

        [ObservableProperty]
        private DateTime _deviceTime;

        public DeviceViewModelBase(BaseServices baseServices,
            MenuViewViewModel menuViewViewModel,
            StatusIconsViewModel statusIconsViewModel,
            MenuSubItemType menuItemType,
            IMenuNavigationService menuNavigationService)
            : base(baseServices, menuViewViewModel, statusIconsViewModel, menuItemType, menuNavigationService)
        {
            // Null-conditionals let construction proceed with no app context or no current device,
            // passing a null title.
            SetStatusTitle(AppContextManager?.CurrentDevice?.Name);
        }

        [RelayCommand]
        private async Task SwitchDevice()
        {
            // The device and connection are cleared before the transport is read. Any transport
            // other than Wifi or MQTT leaves the page without navigating, though the device is
            // already cleared.
            ResetDeviceConnection();

            switch (AppContextManager.CurrentConnection)
            {
                case TransportModes.Wifi:
                    await NavigationService.NavigateAsync("../WifiDeviceSelectionPage");
                    break;
                case TransportModes.MQTT:
                    // Tells the team device list that devices are already loaded.
                    NavigationParameters np = new()
                    {
                        { "LoadedDevices", true }
                    };

                    await NavigationService.NavigateAsync("../TeamListPage/TeamDeviceListPage", np);
                    break;
            }
        }

        protected override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            AppContextManager.SessionManager.ResetIdleMonitor();

            TransportMode = AppContextManager.CurrentConnection;

            if (TransportMode == TransportModes.MQTT)
            {
                // Over MQTT, permissions depend on the signed-in user's roles.
                InitRoles();
            }
            else
            {
                // Local transports grant both edit and view.
                AllowEdit = true;
                AllowView = true;
            }
        }

        private void ResetDeviceConnection()
        {
            AppContextManager.SetCurrentDevice(null);
            AppContextManager.ModifyConnection(0, null);
        }

        private void InitRoles()
        {
            AllowEdit = AppContextManager.CurrentUser.IsConfigEdit;
            // The edit role also grants view, so a user who may edit can always view.
            AllowView = AppContextManager.CurrentUser.IsDev || AppContextManager.CurrentUser.IsConfigView || AppContextManager.CurrentUser.IsConfigEdit;
        }

        protected void UpdateDeviceConnection()
        {
            // The device time is taken from the cached collect-receive time.
            DeviceTime = AppContextManager.DataCache.SystemSetup.CollectRxTime;

            var isCloud = AppContextManager.CurrentConnection == TransportModes.MQTT;

            // Over MQTT, the cached cloud flag reports connection. Other transports use the
            // broker's live state.
            DeviceConnected = isCloud
                ? AppContextManager.DataCache.DeviceConnected
                : AppContextManager.Broker.IsConnected;
        }
    }
}
