/*
 * Starts and stops a sync poll mode on a device, then checks about once a second whether the sync
 * has finished. Arriving on the page subscribes to device topics and data updates. It loads the
 * current device if none is selected, runs Setup once, then starts the timer. Each tick reruns
 * Setup on the main thread, and Setup only checks sync status while Started is true. Start and
 * Stop both send through SendToMqtt, which may ask for a PIN before running the command. Leaving
 * stops the timer, clears SelectedDevice and drops the subscriptions.
 */
using System.Diagnostics.CodeAnalysis;
using BrilaRo.Base;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;
using Prism.Services;

namespace BrilaRo.ViewModels.Tools;

public partial class DeviceSyncViewModel : ConfigViewModelBase
{
    private readonly IAppDialogService _appDialogService;
    private readonly IDeviceManager _deviceManager;
    private readonly IAsyncTxManager _asyncTxManager;
    private readonly ITimer _timer;

    [ObservableProperty] private DeviceSyncModel _deviceSyncModel = new();
    /// <summary>
    /// True from an accepted Start until Setup reports a result or Stop runs; Setup's sync checks
    /// only run while it is set.
    /// </summary>
    [ObservableProperty] private bool _started;
    
    /// <summary>
    /// Counts Setup checks since the last Start, which resets it to 0.
    /// </summary>
    private int _verifyAttempt;
    
    public DeviceSyncViewModel(BaseServices baseServices, MenuViewViewModel menuViewViewModel, StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService, IAppDialogService appDialogService, IDeviceManager deviceManager, IAsyncTxManager asyncTxManager, ITimer timer) : base(baseServices, menuViewViewModel, statusIconsViewModel, MenuSubItemType.MTT_DEVICE_SYNC, menuNavigationService)
    {
        _appDialogService = appDialogService;
        _deviceManager = deviceManager;
        _asyncTxManager = asyncTxManager;
        _timer = timer;
        _timer.SetInterval(1000);
    }

    protected override async void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        
        _deviceManager.SubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated += OnDeviceDataUpdated;
        
        _timer.Tick += TimerOnTick;

        // The device is only fetched when none is selected; it is looked up by the current
        // device's id.
        if (SelectedDevice == null && AppContextManager.CurrentDevice != null)
        {
            var device = await _deviceManager.GetDeviceAsync(AppContextManager.CurrentDevice.DeviceId);
            AppContextManager.SetMqttSetupCurrentDevice();
            
            SelectedDevice = device;
        }
        
        Setup();
        
        // The timer starts after the first Setup, so the first tick comes about a second later.
        _timer.Start();
        
        PageTitle = SelectedDevice?.Name ?? "";
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);
        
        _timer.Stop();
        SelectedDevice = null;
        
        _deviceManager.UnsubscribeDeviceTopics();
        _deviceManager.DeviceDataUpdated -= OnDeviceDataUpdated;

        _timer.Tick -= TimerOnTick;
    }

    protected override void Setup()
    {
        base.Setup();
        
        DeviceSyncModel.Map(AppContextManager.DataCache);

        // Example: the monitor still requires a sync task on checks 1 to 4, and nothing is shown.
        // On check 5, _verifyAttempt > 4 holds, so the out-of-sync warning appears and checking
        // stops. A check with no required task reports in-sync at once.
        if (Started) //Verify Sync Status
        {
            try
            {
                _verifyAttempt++;
                
                if (AppContextManager.DataAgent.Monitor.HasSyncTaskRequired())
                {
                    if (_verifyAttempt > 4)
                    {
                        ShowResult(AppResources.Lbl_DeviceOutOfSync, ResultType.Warning);
                        Started = false;
                    }
                }
                else
                {
                    ShowResult(AppResources.Lbl_DeviceInSync, ResultType.Success);
                    Started = false;
                }
            }
            catch (Exception e)
            {
                ShowResult(e.Message, ResultType.Warning);
            }
        }
    }
    
    [RelayCommand]
    protected async Task Start()
    {
        // If modification is not allowed, nothing is sent and Started is unchanged.
        if (AllowModification())
        {
            await SendToMqtt(() =>
            {
                ShowResult(AppResources.Lbl_StartDeviceSync, ResultType.Success);

                // Started is set, and the poll mode switched to SyncStart, only once tech
                // authorisation is verified.
                if (AppContextManager.DataAgent.Authorisation.VerifiedTechAuth())
                {
                    Started = true;
                    _verifyAttempt = 0;
                    AppContextManager.CmdTx.Modify_CellGroupPollMode(CmuPollerModes.SyncStart);
                }
                else
                {
                    ShowResult(AppResources.Lbl_MessageNotInSetupMode, ResultType.Warning);
                }
            });
        }
    }

    [RelayCommand]
    private async Task Stop()
    {
        // Started is cleared before sending, so checks stop even if the PIN dialog is cancelled or
        // the command throws.
        Started = false;
        
        await SendToMqtt(() =>
        {
            try
            {
                AppContextManager.CmdTx.Modify_CellGroupPollMode(CmuPollerModes.Normal);

                Started = false;
            }
            catch (Exception e)
            {
                ShowResult(e.Message, ResultType.Warning);
            }
        });
    }

    private async Task SendToMqtt(Action command)
    {
        // CanSave is set back to true only when the PIN dialog fails or returns no result.
        CanSave = false;
        AppContextManager.DataAgent.Authorisation.VerifyTxAllowed();
         
        // With a dialog, the entered code goes to TransmitModifyAuth before the command. If either
        // throws, the message is shown instead.
        if (AppContextManager.DataAgent.Authorisation.ShowVerificationDialog())
        {
            // The continuation is not tied to the UI thread, so its work is wrapped in
            // InvokeOnMainThread.
            await _appDialogService.DisplayPinCodeAsync().ContinueWith(task =>
            {
                InvokeOnMainThread(() =>
                {
                    if (task is { IsFaulted: false, Result: not null })
                    {
                        try
                        {
                            var userCode = task.Result.Parameters.GetValue<string>("Value");
                            AppContextManager.DataAgent.Authorisation.TransmitModifyAuth(userCode);
                            command();
                        }
                        catch (Exception e)
                        {
                            ShowResult(e.Message, ResultType.Warning);
                            Console.WriteLine(e);
                        }
                    }
                    else
                    {
                        CanSave = true;
                    }
                }, true, true);
            });
        }
        else
        {
            // Without a verification dialog, the command runs directly on the caller's thread.
            command();
        }
    }
    
    /// <summary>
    /// Keeps SelectedDevice in step with device data pushed by the device manager.
    /// </summary>
    private void OnDeviceDataUpdated(object? sender, DeviceEntity e)
    {
        SelectedDevice = e;
    }
    
    private void TimerOnTick(object? sender, EventArgs e)
    {
        // Setup changes bound properties, so each tick runs it on the main thread.
        InvokeOnMainThread(Setup, true, true);
    }
}
