/*
 * Lists the systems found by Wi-Fi discovery so the user can pick one. The list is filled from the
 * data cache's DiscoSystem on a new navigation, then kept in sync by merging on each
 * discovery-list event and on each timer tick. Both subscriptions are added in OnNavigatedTo and
 * removed in OnNavigatedFrom. If the list stays empty, polling stops after three merge attempts
 * and a no-devices placeholder appears. Picking a device saves it, makes it the current device and
 * connection, and opens the dashboard.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Garlelio.Common;
using Garlelio.Common.Constants;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Entities;
using Garlelio.Entities.Request;
using BrilaRo.Base;
using BrilaRo.Helpers;
using BrilaRo.Models;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using Garlelio.Managers.Interfaces;
using Prism.Services;
using Constants =  Garlelio.Common.Constants;

namespace BrilaRo.ViewModels;
public partial class WifiDeviceSelectionPageViewModel : ViewModelBase
{
    private readonly IDeviceManager _deviceManager;

    #region Fields

    /// <summary>
    /// Polling timer. Its Tick handler is attached only while the page is shown.
    /// </summary>
    private readonly ITimer _timer;
    /// <summary>
    /// Counts ticks on which the list was empty since the last reset. Devices appearing later do
    /// not reset it.
    /// </summary>
    private int _attempt;

    #endregion

    public WifiDeviceSelectionPageViewModel(
        BaseServices baseServices,
        IDeviceManager deviceManager,
        IAppDialogService appDialogService,
        ITimer timer) : base(baseServices)
    {
        _deviceManager = deviceManager;
        _timer = timer;
        SupportLink = SupportLinks.WifiConnection;
        // Starts UDP setup as soon as the view model is built, before any navigation.
        NetUdpService.Init();
        // The interval is set once here; Start and Stop only switch polling on and off.
        _timer.SetInterval(5000);
    }

    #region Properties
    [ObservableProperty]
    private bool _noDevices;

    /// <summary>
    /// Starts true so the empty placeholder stays hidden during the first search.
    /// </summary>
    [ObservableProperty]
    private bool _isRefreshing = true;

    [ObservableProperty]
    private WifiDeviceListItemModel? _selectedDevice;

    [ObservableProperty]
    [NotNull]
    private ObservableCollection<WifiDeviceListItemModel>? _devices = new();

    [RelayCommand]
    private async Task NavigateBack()
    {
        // Include an empty string in the param to indicate that it is needed to show the connection modal
        var param = new Prism.Navigation.NavigationParameters { { "ShowConnectionModeModal", "" } };
        // WelcomePage sees the ShowConnectionModeModal key and runs its Get Started flow instead
        // of showing its content.
        await NavigationService.NavigateAsync("../WelcomePage", param);
    }
    #endregion

    #region Lifecycle

    protected override void OnNavigatedFrom(Prism.Navigation.INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);

        _timer.Stop();
        // Handlers are removed here because OnNavigatedTo adds them on every visit; without this,
        // each return would attach another copy and merge repeatedly.
        _timer.Tick -= TimerOnTick;
        DataParser.DiscoListChanged -= DataParserOnDiscoListChanged;
    }

    protected override async void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        if (parameters.ContainsKey("SelectedConnectionMode"))
        {
            var selectedConnectionMode = parameters.GetValue<TransportModes>("SelectedConnectionMode");

            // Any other mode is handed to OnConnectionModeChanged, and neither the timer nor the
            // discovery event is hooked up.
            if (selectedConnectionMode != TransportModes.Wifi)
            {
                await OnConnectionModeChanged(selectedConnectionMode);
                return;
            }
        }

        // A discovery-list change triggers a merge.
        DataParser.DiscoListChanged += DataParserOnDiscoListChanged;

        _timer.Tick += TimerOnTick;
        _timer.Start();

        var navMode = parameters.GetNavigationMode();
        // Only a fresh navigation rebuilds the list from the cache; on a return, the existing
        // items are kept and refreshed by merging.
        if (navMode == Prism.Navigation.NavigationMode.New)
        {
            InvokeOnMainThread(() =>
            {
                Devices.Clear();
                var discoSyObsCollection = AppContextManager.DataCache.DiscoSystem;
                if (discoSyObsCollection != null)
                {
                    foreach (var system in discoSyObsCollection)
                    {
                        // Entries without an IP address cannot be reached over Wi-Fi and are
                        // skipped, the same rule Merge applies.
                        if (!string.IsNullOrEmpty(system.IpAddress))
                        {
                            Devices.Add(new WifiDeviceListItemModel()
                            {
                                SystemId = system.SystemID,
                                Name = system.SysName,
                                SerialNumber = (int)system.SerialNo,
                                IPAddress = system.IpAddress,
                                Code = system.SysCode
                            });
                        }
                    }
                }

                UpdateEmptyPlaceholder();
            });
        }
    }

    #endregion

    #region Methods

    private void TimerOnTick(object sender, EventArgs e)
    {
        InvokeOnMainThread(() =>
        {
            // Once any device is listed, the spinner stops but the timer keeps merging each tick.
            if (Devices.Count <= 0)
            {
                _attempt++;
            }
            else
            {
                IsRefreshing = false;
            }

            // With an empty list, ticks 1 to 3 bring the count to 1, 2 and 3 and each merges. Tick
            // 4 brings it to 4, so the search stops and the placeholder can show.
            if (_attempt <= 3)
            {
                UpdateDevices();
            }
            else
            {
                IsRefreshing = false;
                // Stops polling and zeroes the count; Refresh is the way to search again.
                ResetTimer();
            }
            UpdateEmptyPlaceholder();
        });
    }

    private void DataParserOnDiscoListChanged(object sender, EventArgs e)
    {
        UpdateDevices();
    }

    private void UpdateDevices()
    {
        // Both the event path and the timer path merge on the main thread, so the list is only
        // changed there.
        InvokeOnMainThread(Merge);
    }

    private void Merge()
    {
        // Every listed device starts as a removal candidate; cache entries that still exist take
        // themselves back off.
        var devicesThatNoLongerPersist = new List<WifiDeviceListItemModel>();

        foreach(var device in Devices)
        {
            devicesThatNoLongerPersist.Add(device);
        }

        foreach (var item in AppContextManager.DataCache.DiscoSystem)
        {
            if (!string.IsNullOrEmpty(item.IpAddress))
            {
                // Remove all devices that have the same system ID
                // That must mean that the devices that don't match the is are not present anymore
                devicesThatNoLongerPersist.RemoveAll(x => x.SystemId == item.SystemID);

                // Was this item added previously
                var disco = Devices.FirstOrDefault(x => x.SystemId == item.SystemID);

                // For example, with Devices {A, B} and a cache holding {B, C}: B is updated in
                // place, C is added, and A is left over and removed below.
                if (disco == null)
                    Devices.Add(new WifiDeviceListItemModel()
                    {
                        SystemId = item.SystemID,
                        Name = item.SysName,
                        SerialNumber = (int)item.SerialNo,
                        IPAddress = item.IpAddress,
                        Code = item.SysCode
                    });
                else
                {
                    // Updating in place keeps the same item object, so a selected or bound item is
                    // not replaced.
                    disco.SystemId = item.SystemID;
                    disco.Name = item.SysName;
                    disco.SerialNumber = (int)item.SerialNo;
                    disco.IPAddress = item.IpAddress;
                    disco.Code = item.SysCode;
                }
            }
        }

        // A device whose cache entry vanished or lost its IP address is dropped here.
        foreach (var item in devicesThatNoLongerPersist)
        {
            // Remove devices not presented in the new collection
            Devices.Remove(item);
        }

        // A device found after the search gave up replaces the "No device found" placeholder.
        UpdateEmptyPlaceholder();
    }

    #endregion
    private void UpdateEmptyPlaceholder()
    {
        // The placeholder shows only when the list is empty and no search is running.
        NoDevices = Devices.Count <= 0 && !IsRefreshing;
    }

    [RelayCommand]
    private void Refresh()
    {
        ResetTimer();
        // ResetTimer has just stopped the timer and zeroed the count. If the timer now reports
        // disabled, a new three-attempt search begins with the spinner on.
        if (!_timer.Enabled)
        {
            _timer.Start();
            IsRefreshing = true;
            UpdateEmptyPlaceholder();
        }
    }

    private void ResetTimer()
    {
        _attempt = 0;
        _timer.Stop();
    }

    [RelayCommand]
    private void SelectDevice(WifiDeviceListItemModel value)
    {
        if (value != null)
        {
#pragma warning disable CS4014
            // Runs on the main thread without being awaited, so the command returns before the
            // save and navigation finish.
            InvokeOnMainThread(async () =>
            {
                var device = new DeviceEntity
                {
                    Id = value.SystemId,
                    SerialNumber = value.SerialNumber,
                    Code = value.Code,
                    Name = value.Name
                };

                // The device is saved before it is made current, so the stored copy exists before
                // the dashboard opens.
                await _deviceManager.SaveDevice(device);

                AppContextManager.SetCurrentDevice(device);
                // The system id identifies the Wi-Fi connection, matching what WelcomePage
                // restores from the saved device id.
                AppContextManager.ModifyConnection(value.SystemId, null);
                // Records the dashboard as the current page before navigating there.
                AppContextManager.SetCurrentPage("DeviceDashboardPage");

                await NavigationService.NavigateAsync("DeviceDashboardPage");
            });
#pragma warning restore CS4014
        }
    }
}
