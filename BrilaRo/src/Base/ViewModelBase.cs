/*
 * Base view model for pages under Prism navigation. CommunityToolkit generates observable
 * properties and commands from the attributed fields and methods. Prism calls the explicit
 * lifecycle interface members, which forward to protected virtuals that pages override. Services
 * come from one BaseServices bundle, and the constructors wire the optional menu and status-icon
 * view models to an IMenuNavigationService for logout and navigation. Entering a page resets the
 * idle monitor, initialises the menu on new navigation and registers the back handler; going back
 * uses AppContextManager's stack of previous pages, and switching transport mode clears that
 * stack, updates connection state and opens the mode's first page.
 */
using BrilaRo.Helpers;
using BrilaRo.Presenters;
using BrilaRo.Services;
using BrilaRo.ViewModels;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Managers.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.AppModel;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Garlelio.Core.Communication.Network.Interfaces;
using Microsoft.Maui.ApplicationModel;
using BrilaRo.Services.Interfaces;

namespace BrilaRo.Base;

public abstract partial class ViewModelBase : ObservableObject, IPageLifecycleAware, IInitialize, INavigationAware, IDestructible
{
    /// <summary>
    /// Stays null with the parameterless constructor, so the service properties, and every command
    /// or lifecycle method that uses them, need one of the other constructors.
    /// </summary>
    private readonly BaseServices _baseServices;

    /// <summary>
    /// Each [ObservableProperty] field gets a generated public property with change notification
    /// (PageTitle, IsPageBusy and so on); the code assigns those properties, not the fields, so
    /// bindings update.
    /// </summary>
    [ObservableProperty] private string _pageTitle;
    [ObservableProperty] private string _supportLink;
    [ObservableProperty] private bool _isPageBusy;
    [ObservableProperty] private bool _showConnectionSelection;
    [ObservableProperty] private bool _showBackButton;
    /// <summary>
    /// Null unless the menu constructor is used; Initialize, OnNavigatedFrom and OnNavigatedTo
    /// check for null before using it.
    /// </summary>
    [ObservableProperty] private MenuViewViewModel _menuViewViewModel;
    /// <summary>
    /// Null unless a constructor taking it is used, in which case SetStatusTitle does nothing.
    /// </summary>
    [ObservableProperty] private StatusIconsViewModel _statusIconsViewModel;
    [ObservableProperty] private bool _isMenuVisible;

    protected ViewModelBase() {}
    
    protected ViewModelBase(BaseServices baseServices)
    {
        _baseServices = baseServices;
    }
    
    protected ViewModelBase(BaseServices baseServices, StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService)
    {
        _baseServices = baseServices;
        SetStatusIconsViewModel(statusIconsViewModel, menuNavigationService);
    }

    /// <summary>
    /// The chained constructor sets _baseServices first; MenuItemType is kept here for Initialize
    /// and OnNavigatedTo to use later.
    /// </summary>
    protected ViewModelBase(BaseServices baseServices, MenuViewViewModel menuViewViewModel, StatusIconsViewModel statusIconsViewModel, MenuSubItemType menuItemType, IMenuNavigationService menuNavigationService) : this(baseServices)
    {
        SetMenuViewViewModel(menuViewViewModel, menuNavigationService);
        MenuItemType = menuItemType;
        SetStatusIconsViewModel(statusIconsViewModel, menuNavigationService);
    }

    private void SetMenuViewViewModel(MenuViewViewModel menuViewViewModel, IMenuNavigationService menuNavigationService)
    {
        MenuViewViewModel = menuViewViewModel;
        // The menu and the status icons both send logout and item selection to the same navigation
        // service.
        MenuViewViewModel.Logout = new RelayCommand(menuNavigationService.Logout);
        MenuViewViewModel.NavigateToItem =  async(model) =>
        {
            await menuNavigationService.SelectMenuItem(model.SubItemType);
        };
    }

    private void SetStatusIconsViewModel(StatusIconsViewModel statusIconsViewModel, IMenuNavigationService menuNavigationService)
    {
        StatusIconsViewModel = statusIconsViewModel;
        StatusIconsViewModel.Logout = new RelayCommand(menuNavigationService.Logout);
        StatusIconsViewModel.NavigateToItem = new RelayCommand<MenuSubItemType>(menu => menuNavigationService.SelectMenuItem(menu));
        // SetCommands is called only after Logout and NavigateToItem are assigned, so both are set
        // when it runs.
        statusIconsViewModel.SetCommands();
    }

    #region ServiceProperties
    
    /// <summary>
    /// Each service property reads through _baseServices on every access.
    /// </summary>
    public INavigationService NavigationService => _baseServices.NavigationService;
    protected IAppContextManager AppContextManager => _baseServices.AppContextManager;
    protected IPageDialogService PageDialogService => _baseServices.PageDialogService;
    protected IEventAggregator EventAggregator => _baseServices.EventAggregator;
    protected INetUdpService NetUdpService => _baseServices.NetUdpService;

    #endregion
    
    #region RelayCommands
    /// <summary>
    /// Generates ConnectionSelectionCommand; like ToggleMenu, it flips a flag that the bound view
    /// uses to show or hide a panel.
    /// </summary>
    [RelayCommand]
    public void ConnectionSelection()
    {
        ShowConnectionSelection = !ShowConnectionSelection;
    }

    [RelayCommand]
    private void ToggleMenu()
    {
        IsMenuVisible = !IsMenuVisible;
    }

    [RelayCommand]
    private async Task TapConnectionMode()
    {
        await NavigationService.NavigateModalNoAnimateAsync(ViewNames.ConnectionSelection);
    }

    [RelayCommand]
    private async Task TapSupport()
    {
        // A null or empty link does nothing; otherwise the connection selection panel is closed
        // after the browser call completes.
        if (!string.IsNullOrEmpty(SupportLink))
        {
            await Browser.Default.OpenAsync(SupportLink);
            ShowConnectionSelection = false;
        }
    }

    [RelayCommand]
    private async Task GoBack()
    {
        // The top entry stands for the current page, so two entries are needed to have a page to
        // return to; ShowBackButton uses the same test.
        if (AppContextManager.PreviousPages.Count > 1)
        {
            // IsPageBusy stays true until the modal navigation finishes.
            IsPageBusy = true;
            AppContextManager.PreviousPages.Pop();
            
            // Example: with entries A, B, C (C on top), the first Pop discards C, this Pop returns
            // B, which becomes current and is shown modally without animation, leaving A on the
            // stack.
            var previousPage = AppContextManager.PreviousPages.Pop();
            AppContextManager.SetCurrentPage(previousPage);

            await NavigationService.NavigateModalNoAnimateAsync(previousPage);
            IsPageBusy = false;
        }
    }
    
    [RelayCommand]
    private async Task ChangeConnection(TransportModes connectionMode)
    {
        await OnConnectionModeChanged(connectionMode);
    }
    #endregion
    
    #region Properties
    
    /// <summary>
    /// Set only by the menu constructor; otherwise it keeps the enum's default value.
    /// </summary>
    public MenuSubItemType MenuItemType { get; private set; }
    
    #endregion
    
    #region Lifecycle Implementations

    protected virtual void OnAppearing()
    {}

    protected virtual void OnDisappearing()
    {}
    
    protected virtual void Initialize(INavigationParameters parameters)
    {
        // Pages without a menu do not report a menu item to AppContextManager.
        if (MenuViewViewModel != null)
        {
            AppContextManager.SetCurrentMenuItemType(MenuItemType);
        }
    }

    protected virtual void OnNavigatedFrom(INavigationParameters parameters)
    {
        // Leaving a page and entering one both count as activity for the idle monitor.
        AppContextManager.SessionManager.ResetIdleMonitor();
        // The menu is disposed and closed on leaving, so it is collapsed when the page is shown
        // again.
        MenuViewViewModel?.Dispose();
        IsMenuVisible = false;
    }

    protected virtual void OnNavigatedTo(INavigationParameters parameters)
    {
        AppContextManager.SessionManager.ResetIdleMonitor();
        // Init runs only for NavigationMode.New, so returning to an existing page does not
        // re-initialise the menu.
        if (MenuViewViewModel != null && parameters.GetNavigationMode() == NavigationMode.New)
        {
            MenuViewViewModel?.Init(MenuItemType);
        }

        ShowBackButton = AppContextManager.PreviousPages.Count > 1;
        // The listener holds a single callback, so each page navigated to replaces the previous
        // page's back handler with its own GoBackCommand.
        _baseServices.ListenerService.DoWhenReceivedRequestBack = () => GoBackCommand.Execute(this);
    }

    protected virtual void Destroy()
    {}
    
    void IPageLifecycleAware.OnAppearing() => OnAppearing();
    void IPageLifecycleAware.OnDisappearing() => OnDisappearing();
    void IInitialize.Initialize(INavigationParameters parameters)
    {
        // A "Title" parameter is applied before the virtual Initialize runs, so overrides already
        // see PageTitle.
        if (parameters.TryGetValue("Title", out string title))
        {
            PageTitle = title;
        }
        Initialize(parameters);
    }

    void INavigatedAware.OnNavigatedFrom(INavigationParameters parameters) => OnNavigatedFrom(parameters);
    void INavigatedAware.OnNavigatedTo(INavigationParameters parameters) => OnNavigatedTo(parameters);
    void IDestructible.Destroy() => Destroy();

    #endregion

    #region Helper Methods

    /// <summary>
    /// Queues the action on the main thread and returns without waiting for it; with maskExceptions
    /// true, an exception thrown by the call is swallowed.
    /// </summary>
    protected void InvokeOnMainThread(Func<Task> action, bool maskExceptions = true, bool logExceptions = true)
    {
        MainThread.InvokeOnMainThreadAsync(() =>
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception)
            {
                if (!maskExceptions)
                {
                    throw;
                }
            }
        });
    }
    
    /// <summary>
    /// Same handling as the Func&lt;Task&gt; overload, for a plain action.
    /// </summary>
    protected void InvokeOnMainThread(Action action, bool maskExceptions = true, bool logExceptions = true)
    {
        MainThread.InvokeOnMainThreadAsync(() =>
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception)
            {
                if (!maskExceptions)
                {
                    throw;
                }
            }
        });
    }

    /// <summary>
    /// Returns true when the parameters carry "SelectedConnectionMode", after starting the mode
    /// switch without waiting for it to finish.
    /// </summary>
    protected bool SelectedConnectionChanged(INavigationParameters parameters)
    {
        if (parameters.ContainsKey("SelectedConnectionMode"))
        {
            var selectedConnectionMode = parameters.GetValue<TransportModes>("SelectedConnectionMode");
            
            OnConnectionModeChanged(selectedConnectionMode);
            
            return true;
        }

        return false;
    }

    protected async Task OnConnectionModeChanged(TransportModes connectionMode)
    {
        //Before switching connection, clear the page pages
        AppContextManager.ResetPreviousPages();

        // Connection state is reset only for a real change; choosing the current mode again only
        // navigates to its start page.
        if (AppContextManager.CurrentConnection != connectionMode)
        {
            if (connectionMode == TransportModes.Wifi)
            {
                // NetUdpService.Init runs on a thread-pool task that is not awaited, so the
                // navigation below does not wait for it.
                Task.Run(() => NetUdpService.Init());
                AppContextManager.SessionManager.StopIdleMonitor();
            }

            AppContextManager.SetCurrentConnection(connectionMode);
            // The selected device is cleared so no device from the old mode stays current.
            AppContextManager.SetCurrentDevice(null);
            AppContextManager.ModifyConnection(0, null);
        }

        // Modes other than Wifi and MQTT leave page empty, so nothing is navigated to and an empty
        // string is recorded as the current page.
        string page = "";
        
        switch (connectionMode)
        {
            case TransportModes.Wifi:
                AppContextManager.DataAgent.WatchDogAgent.Start();
                // The "../" prefix is Prism relative navigation, which replaces the current page
                // instead of stacking on top of it.
                page = $"../{ViewNames.WifiDeviceSelection}";
                await NavigationService.NavigateAsync(page);
                break;

            case TransportModes.MQTT:
                AppContextManager.DataAgent.WatchDogAgent.Start();
                // Only a remembered login with a non-empty user id skips the login page, and the
                // team list then receives "LoadedTeams" = true.
                if (AppContextManager.RememberLogin && !string.IsNullOrEmpty(AppContextManager.LoggedInUserId))
                {
                    var param = new NavigationParameters
                    {
                        {"LoadedTeams", true}
                    };
                    page = $"../{ViewNames.TeamList}";
                    await NavigationService.NavigateAsync(page, param);
                }
                else
                {
                    page = $"../{ViewNames.Login}";
                    await NavigationService.NavigateAsync(page);
                }
                break;
        }
        
        // The recorded value keeps its "../" prefix, for example "../LoginPage".
        AppContextManager.SetCurrentPage(page);
    }

    public void SetStatusTitle(string title, bool showIcons = true)
    {
        if (StatusIconsViewModel != null)
        {
            StatusIconsViewModel.SubItemTitle = title;
            // showIcons defaults to true, so a call with only a title shows the icons.
            StatusIconsViewModel.ShowIcons = showIcons;
        }
    }
    #endregion
}
