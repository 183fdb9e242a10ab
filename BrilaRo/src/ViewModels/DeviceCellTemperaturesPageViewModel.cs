/*
 * Shows the current device's cell nodes with their temperatures and keeps them and the connection
 * status current while the page is visible. On arrival it reads the device into the display model,
 * builds or refreshes the node items against that display's min and max cell temperatures, and
 * then subscribes to three device manager events. Leaving the page unsubscribes all three. Each
 * handler runs its work on the main thread before it touches bound state.
 */
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Managers.Interfaces;
using BrilaRo.Models;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using Garlelio.Common.Constants;

namespace BrilaRo.ViewModels
{
    public partial class DeviceCellTemperaturesPageViewModel : DeviceViewModelBase
    {
        /// <summary>
        /// Source of device data, cell nodes and the three update events this page listens to.
        /// </summary>
        private readonly IDeviceManager _deviceManager;

        /// <summary>
        /// Bound node rows. They are updated in place by NodeID rather than rebuilt, so existing
        /// rows keep their identity.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<CellNodeTemperatureItemModel> _items;

        public DeviceCellTemperaturesPageViewModel(BaseServices baseServices,
            MenuViewViewModel menuViewViewModel,
            StatusIconsViewModel statusIconsViewModel,
            IMenuNavigationService menuNavigationService,
            IDeviceManager deviceManager)
            : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.DeviceCellTempInfoPage, menuNavigationService)
        {
            _deviceManager = deviceManager;
            SupportLink = SupportLinks.DeviceDashboard;
        }

        protected override void Initialize(INavigationParameters parameters)
        {
            // Until the device is read, the display reports power as Unavailable. The empty Items
            // collection must exist before GetCellNodeVoltages merges into it.
            DeviceDisplay = new DeviceDisplayModel
            {
                DevicePowerStatus = Garlelio.Core.ToolkitBase.Data.Types.Enums.ControlStatePowerStatus.Unavailable
            };
            Items = new ObservableCollection<CellNodeTemperatureItemModel>();
        }

        protected override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Runs before the node load so the node items are built against a display already
            // mapped from the device.
            await GetDeviceInfoAsync();

            await GetCellNodeVoltages();

            // A cached dashboard replaces the display only after the nodes are built, so the rows
            // keep the limits read from the device.
            if (parameters.ContainsKey("CachedDashboard"))
            {
                DeviceDisplay = parameters.GetValue<DeviceDisplayModel>("CachedDashboard");
            }

            // Handlers are attached on every arrival, as OnNavigatedFrom detaches them every time
            // the page is left.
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

        private async Task GetCellNodeVoltages()
        {
            // Each node is wrapped with the current min and max cell temperatures converted to
            // decimal. The list is then merged into Items.
            var nodes = (await _deviceManager.GetCellNodesAsync(AppContextManager.CurrentDevice.DeviceId))
                .Select(x => new CellNodeTemperatureItemModel(x, (decimal)DeviceDisplay.MinCellTemp.Value, (decimal)DeviceDisplay.MaxCellTemp.Value))
                .ToList();

            foreach (var node in nodes)
            {
                // A matching NodeID updates the existing row with fresh limits. Nodes absent from
                // this read are never removed. If two incoming nodes share an ID that is not yet
                // present, the first is added and the second is then mapped onto it.
                var model = Items.FirstOrDefault(x => x.NodeID == node.NodeID);
                if (model is not null)
                {
                    model.Map(node.CellNodeItem, (decimal)DeviceDisplay.MinCellTemp.Value, (decimal)DeviceDisplay.MaxCellTemp.Value);
                }
                else
                {
                    Items.Add(node);
                }
            }
        }

        /// <summary>
        /// Any cell node notice triggers a full re-read and merge on the main thread.
        /// </summary>
        private void OnCellNodesInfoReceived(object sender, EventArgs e) => InvokeOnMainThread(async () => await GetCellNodeVoltages());

        /// <summary>
        /// The display is mapped from the updated entity and then from the app's data cache, and
        /// the connection flag is refreshed.
        /// </summary>
        private void OnDeviceDataUpdated(object? sender, DeviceEntity e) => InvokeOnMainThread(() =>
        {
            DeviceDisplay.Map(e);
            DeviceDisplay.Map(AppContextManager.DataCache);
            UpdateDeviceConnection();
        });

        /// <summary>
        /// Records the device time reported by the live status and refreshes the connection state.
        /// </summary>
        private void OnLiveDisplayReceived(object sender, LiveDisplayStatusSchema schema) => InvokeOnMainThread(() =>
        {
            DeviceTime = schema.DeviceTime;
            UpdateDeviceConnection();
        });
    }
}
