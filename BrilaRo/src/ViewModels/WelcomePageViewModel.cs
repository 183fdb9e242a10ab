/*
 * Starts the app from a welcome screen. On Get Started it either resumes the page saved in the
 * context manager's current page info, restoring that page's connection, device and misc data, or
 * sends the user to connection selection. Resuming Wi-Fi starts UDP setup on a background task and
 * skips the login check. Other connections resume only with a remembered login and a current user;
 * before that, idle monitoring starts and, when a device is current, MQTT setup and a BatPickAsync
 * request run. Arriving with a ShowConnectionModeModal parameter runs Get Started at once instead
 * of showing the content.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Garlelio.Common.Constants;
using Garlelio.Core.ToolkitBase.Data.Types;
using BrilaRo.Base;
using BrilaRo.Helpers;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Managers.Interfaces;
using Garlelio.Entities.Request;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Microsoft.Maui.Devices;
using BrilaRo.Extensions;
using Microsoft.Maui.ApplicationModel;

namespace BrilaRo.ViewModels;

public partial class WelcomePageViewModel : ViewModelBase
{
    private readonly IDeviceManager _deviceManager;
    private readonly IDeviceInfo _deviceInfo;
    private readonly IIPAddressService _iPAddressService;

    public WelcomePageViewModel(
        BaseServices baseServices,
        StatusIconsViewModel statusIconsViewModel,
        IMenuNavigationService menuNavigationService,
        IDeviceManager deviceManager,
        IDeviceInfo deviceInfo,
        IIPAddressService iPAddressService)
        : base(baseServices, statusIconsViewModel, menuNavigationService)
    {
        SupportLink = SupportLinks.Introduction;
        _deviceManager = deviceManager;
        _deviceInfo = deviceInfo;
        _iPAddressService = iPAddressService;
    }

    [ObservableProperty]
    private bool _isContentVisible;

    [ObservableProperty]
    [NotNull]
    private string? _appVersion;

    [RelayCommand]
    private async Task GetStarted()
    {
        // Hides the welcome content for the whole flow; only OnNavigatedTo shows it again.
        IsContentVisible = false;

        // Stays true when no saved page exists, so a first run always lands on connection
        // selection.
        bool navigateToSelectConnection = true;
        if (!string.IsNullOrEmpty(AppContextManager.CurrentPageInfo?.Page) && AppContextManager is not null)
        {
            // The restored connection is opened to the saved device (its system id, used on Wi-Fi)
            // and the data cache is cleared before the saved misc data and device are set.
            AppContextManager.SetCurrentConnection(AppContextManager.CurrentPageInfo?.CurrentConnection ?? TransportModes.None);
            // A saved page without a device entity gives system id 0.
            AppContextManager.ModifyConnection(AppContextManager.CurrentPageInfo?.DeviceEntity?.Id ?? 0, null);
            AppContextManager.ResetDataCache();
            AppContextManager.SetMisc(AppContextManager.CurrentPageInfo?.Misc);
            AppContextManager.SetCurrentDevice(AppContextManager.CurrentPageInfo?.DeviceEntity);

            if (AppContextManager.CurrentPageInfo?.CurrentConnection == TransportModes.Wifi)
            {
                // Not awaited, so UDP init runs on a background thread while navigation to the
                // saved page goes ahead.
                Task.Run(() =>
                {
                    NetUdpService.Init();
                });
                navigateToSelectConnection = false;
            }
            else
            {
                // Non-Wi-Fi resumes need a remembered login with a current user; otherwise the
                // user starts over from connection selection.
                navigateToSelectConnection = !AppContextManager.RememberLogin || AppContextManager.CurrentUser == null;

                AppContextManager.SessionManager.StartIdleMonitor();
                if (AppContextManager.CurrentDevice != null)
                {
                    AppContextManager.SetMqttSetupCurrentDevice();

                    // A missing team or serial number is sent as 0, and AppID is the platform name
                    // passed through the Shorten extension.
                    await _deviceManager.BatPickAsync(new TeamBatPickRequestEntity()
                    {
                        UserID = AppContextManager.LoggedInUserId,
                        TeamID = (uint)(AppContextManager.CurrentTeam?.TeamId ?? 0),
                        SerialNo = (uint)(AppContextManager.CurrentPageInfo?.DeviceEntity?.SerialNumber ?? 0),
                        IPAdr = _iPAddressService?.PublicIPAddress,
                        AppID = _deviceInfo.Platform.Shorten()
                    });
                }
            }
        }

        if (navigateToSelectConnection)
        {
            // Clears the page history so that connection selection starts a fresh flow.
            AppContextManager.ResetPreviousPages();
            await NavigationHelpers.NavigateModalNoAnimateAsync(NavigationService, "ConnectionSelectionPage");
        }
        else
        {
            // Page is non-empty here, because the flag only turns false inside the branch that
            // checked it.
            await NavigationHelpers.NavigateModalNoAnimateAsync(NavigationService, AppContextManager.CurrentPageInfo.Page);
        }
    }

    protected override void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        AppVersion = AppInfo.VersionString;

        // When SelectedConnectionChanged returns true, nothing more runs here, so the welcome
        // content stays hidden.
        if (SelectedConnectionChanged(parameters))
        {
            return;
        }

        if (parameters.ContainsKey("ShowConnectionModeModal"))
        {
            // The Wi-Fi selection page's back command sends this key, so going back reruns the
            // resume-or-select flow without showing the welcome screen.
            GetStartedCommand.Execute(null);
        }
        else
        {
            IsContentVisible = true;
        }
    }
}
