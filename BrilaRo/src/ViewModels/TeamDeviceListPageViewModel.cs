/*
 * Shows the devices of the current team as a sortable, searchable list and opens a device's
 * dashboard when one is picked. On first navigation with a current team, it loads the cached team
 * and that team's stored devices on the main thread. It then subscribes to hub device-list
 * messages and, if asked to, requests a fresh list from the hub. Each hub message replaces the raw
 * list. Devices is recomputed on every read from that list, the sort direction and SearchQuery,
 * and raising its change notification is how every command refreshes the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garlelio.Common.Constants;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Entities;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Localization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BrilaRo.Extensions;
using BrilaRo.Models;
using BrilaRo.Services;
using Garlelio.Managers.Interfaces;
using BrilaRo.Base;
using Microsoft.Maui.Devices;
using Prism.Navigation;
using DeviceInfo = Microsoft.Maui.Devices.DeviceInfo;

namespace BrilaRo.ViewModels;

public partial class TeamDeviceListPageViewModel : ViewModelBase
{
    private readonly ITeamManager _teamManager;
    private readonly IDeviceManager _deviceManager;

    private readonly IDeviceInfo _deviceInfo;
    private readonly IIPAddressService _iPAddressService;

    [ObservableProperty]
    private string _searchQuery;

    [ObservableProperty]
    private TeamEntity _selectedTeam;

    /// <summary>
    /// Sort flips _ascending. _devices holds the raw, unsorted models and is replaced whole by the
    /// initial load or a successful hub message.
    /// </summary>
    private bool _ascending = true;
    private List<DeviceListItemModel> _devices = new();

    public TeamDeviceListPageViewModel(
        BaseServices baseServices,
        ITeamManager teamManager,
        IDeviceManager deviceManager,
        IDeviceInfo deviceInfo,
        IIPAddressService iPAddressService) : base(baseServices)
    {
        _teamManager = teamManager;
        _deviceManager = deviceManager;
        _deviceInfo = deviceInfo;
        _iPAddressService = iPAddressService;

        SupportLink = SupportLinks.DeviceList;
    }

    /// <summary>
    /// Built fresh on every read, so callers get a new list each time. Changes to _devices,
    /// _ascending or SearchQuery appear only after PropertyChanged for Devices is raised.
    /// </summary>
    public List<DeviceListItemModel> Devices => GetDevices();



    protected override void OnNavigatedTo(INavigationParameters parameters)

    {

        base.OnNavigatedTo(parameters);
        // When this reports true, everything below is skipped, including the Back handling.
        if (SelectedConnectionChanged(parameters))
        {
            return;
        }
        //get devices from hub
        //triggers OnDeviceListMessageReceived
        if (SelectedTeam == null && AppContextManager.CurrentTeam != null)
        {
            _teamManager
                .GetCachedTeamAsync(AppContextManager.LoggedInUserId, AppContextManager.CurrentTeam.TeamId)
                .ContinueWith(task =>
                {
                    var team = task.Result;
                    // The list, the subscription and the property changes all happen on the main
                    // thread, since they feed bound properties.
                    InvokeOnMainThread(async () =>
                    {
                        PageTitle = AppResources.Title_DeviceList;
                        var list = await _deviceManager.GetDevicesAsync(team.TeamId);
                        _devices = list.Select(e => new DeviceListItemModel(e)).ToList();
                        // The handler is attached after the stored list is in place, so a hub
                        // reply replaces that list rather than being overwritten by it.
                        _deviceManager.DeviceListMessageReceived += OnDeviceListMessageReceived;
                        OnPropertyChanged(nameof(Devices));
                        SelectedTeam = team;
                        // A hub refresh is requested only when the LoadedDevices parameter is
                        // present and true. It asks for page 1, at most 20 items, no search or
                        // sort, and the listed fields. The reply arrives through
                        // OnDeviceListMessageReceived, not as the return of this call.
                        if (parameters.TryGetValue("LoadedDevices", out bool loaded))
                        {
                            if (loaded)
                            {
                                await _deviceManager.GetDevicesFromHubAsync(new TeamDeviceListRequestEntity
                                {
                                    UserId = AppContextManager.LoggedInUserId,
                                    TeamId = SelectedTeam.TeamId,
                                    Search = "",
                                    MaxItems = 20,
                                    SortBy = "",
                                    App = _deviceInfo.Platform.Shorten(0, 3),
                                    Fields = new List<string>
                                    {
                                        "name",
                                        "code",
                                        "ckey",
                                        "ibat",
                                        "id",
                                        "conn",
                                        "alrt",
                                        "icell"
                                    },
                                    Filters = new List<string>(),
                                    Tags = new List<string>(),
                                    Page = 1
                                });
                            }
                        }
                    }, maskExceptions: false);
                });

        }

        // This check runs right away and does not wait for the load started above.
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            AppContextManager.SetCurrentDevice(null);
        }
    }

    /// <summary>
    /// The override must return void, so this is async void. Leaving by Back unsubscribes the hub
    /// topics and detaches the handler. Moving forward to the dashboard keeps both.
    /// </summary>
    protected override async void OnNavigatedFrom(INavigationParameters parameters)
    {
        if (parameters.GetNavigationMode() == NavigationMode.Back)
        {
            await _deviceManager.UnsubscribeHubTopicsAsync();
            _deviceManager.DeviceListMessageReceived -= OnDeviceListMessageReceived;
        }
    }

    [RelayCommand]
    private void Search()
    {
        OnPropertyChanged(nameof(Devices));
    }


    [RelayCommand]
    private async Task SelectDevice(DeviceListItemModel model)
    {
        //update misc context
        AppContextManager.SetMisc(new MiscContextEntity
        {
            App = _deviceInfo.Platform.Shorten(0, 3),
            IpAddress = _iPAddressService.PublicIPAddress
        });
        //save the selected device
        await _deviceManager.SaveDevice(model.Entity);
        AppContextManager.SetCurrentDevice(model.Entity);
        //notify the hub of the selected device
        await _deviceManager.BatPickAsync(new TeamBatPickRequestEntity
        {
            UserID = AppContextManager.LoggedInUserId,
            TeamID = (uint)SelectedTeam.TeamId,
            SerialNo = (uint)model.Entity.SerialNumber,
            IPAdr = _iPAddressService.PublicIPAddress,
            AppID = _deviceInfo.Platform.Shorten(0, 3)
        });
        //navigate to device dashboard
        AppContextManager.SetCurrentPage("../DeviceDashboardPage");
        await NavigationService.NavigateAsync("../DeviceDashboardPage");

    }

    [RelayCommand]
    private void Sort()
    {
        InvokeOnMainThread(() =>
        {
            _ascending = !_ascending;
            OnPropertyChanged(nameof(Devices));
        }, maskExceptions: false);
    }

    [RelayCommand]
    private async Task NavigateBack()
    {
        // Tells the previous page that teams are already loaded.
        var param = new NavigationParameters { { "LoadedTeams", true } };
        await NavigationService.GoBackAsync(param);
    }

    private void OnDeviceListMessageReceived(object sender, TeamDeviceListResponseEntity e)
    {
        InvokeOnMainThread(() =>
        {
            // A failed response is ignored and the shown list stays. A successful one with null
            // Devices empties the list.
            if (e.IsSuccess)
            {
                _devices = e.Devices != null ? e.Devices.Select(a => new DeviceListItemModel(a)).ToList() : new List<DeviceListItemModel>();
                OnPropertyChanged(nameof(Devices));
            }
        }, maskExceptions: false);
    }

    private List<DeviceListItemModel> GetDevices()
    {
        // Sorts by Name, then filters case-insensitively on name, serial-number text or code text.
        // For example, the query "12" keeps serial 51234 and the name "Rack 12".
        var query = _ascending ? _devices.OrderBy(x => x.Name) : _devices.OrderByDescending(x => x.Name);

        return string.IsNullOrEmpty(SearchQuery)
            ? query.ToList()
            : query.Where(x => x.Name.Contains(SearchQuery, StringComparison.OrdinalIgnoreCase)
                               || x.SerialNumber.ToString().Contains(SearchQuery, StringComparison.OrdinalIgnoreCase)
                               || x.Code.ToString().Contains(SearchQuery, StringComparison.OrdinalIgnoreCase)
            ).ToList();
    }
}
