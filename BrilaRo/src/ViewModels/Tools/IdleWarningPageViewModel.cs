/*
 * Shows a countdown before an idle session is ended. Arriving on the page starts a one-second
 * timer and fills the warning text with 15. Each tick lowers the counter and updates the countdown
 * text. At zero it resets the counter, stops the timer and navigates to the welcome page. Reset
 * stops the timer, returns to the stored current page and restarts the idle monitor.
 */
using Garlelio.Core.ToolkitBase.Interfaces;
using BrilaRo.Base;
using BrilaRo.Services;
using Garlelio.Localization;
using Garlelio.Managers.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;

namespace BrilaRo.ViewModels.Tools;

public partial class IdleWarningPageViewModel : ViewModelBase
{
    [ObservableProperty] private string _idleWarningDetails;
    [ObservableProperty] private string _idleWarningCountdown;
    
    private readonly ITimer _timer;
    
    /// <summary>
    /// Starts at 16 so the first tick shows 15, matching the warning text.
    /// </summary>
    private int seconds = 16;

    public IdleWarningPageViewModel(BaseServices baseServices, IDeviceManager deviceManager, ITimer timer) : base(baseServices)
    {
        _timer = timer;
        _timer.SetInterval(1000);
    }

    protected override void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);
        
        _timer.Tick += TimerTick;
        _timer.Start();
        
        IdleWarningDetails = string.Format(AppResources.Lbl_IdleWarning, 15);
    }

    protected override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);
        
        _timer.Tick -= TimerTick;
    }

    [RelayCommand]
    private void Reset()
    {
        InvokeOnMainThread(async () =>
        {
            _timer.Stop();
            // Navigation back completes before the idle monitor is reset and restarted.
            await NavigationService.NavigateAsync(AppContextManager.CurrentPageInfo.Page);
            AppContextManager.SessionManager.ResetIdleMonitor();
            AppContextManager.SessionManager.StartIdleMonitor();
        }, true, true);
    }

    private async void TimerTick(object? sender, EventArgs e)
    {
        seconds--;
        
        IdleWarningCountdown = $"{seconds} seconds";

        if (seconds <= 0)
        {
            // Restored to 16 so a later countdown starts again from 15.
            seconds = 16;
            _timer.Stop();

            await NavigationService.NavigateAsync("NavigationPage/WelcomePage");
        }
    }
}
