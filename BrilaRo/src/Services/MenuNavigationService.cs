/*
 * Drives menu-triggered navigation and logout. SelectMenuItem turns a menu entry into a Prism
 * route, applies any context changes that entry needs, records the route as the current page and
 * navigates. Logout asks for confirmation and hands a yes answer to LogoutUser, which clears the
 * device connection and user state, unsubscribes from hub topics and returns to the welcome page.
 * Shared state lives in the app context manager, which both paths update before navigating.
 */
using System;
using System.Threading.Tasks;
using Garlelio.Common.Enums;
using Garlelio.Entities;
using Garlelio.Localization;
using BrilaRo.Services.Interfaces;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Prism.Navigation;
using Prism.Services;
using Garlelio.Managers.Interfaces;

namespace BrilaRo.Services
{
    public class MenuNavigationService : IMenuNavigationService
    {
        readonly IAppContextManager _appContextManager;

        private readonly IAppDialogService _appDialogService;
        private INavigationService _navigationService;
        private IPageDialogService _pageDialogService;
        readonly IAuthManager _authManager;

        /// <summary>
        /// All five dependencies are held for the service's lifetime; the page dialog service is
        /// only passed through to the app dialog service.
        /// </summary>
        public MenuNavigationService(IAppContextManager appContextManager,
            IAppDialogService appDialogService,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IAuthManager authManager)
        {
            _appContextManager = appContextManager;
            _appDialogService = appDialogService;
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _authManager = authManager;
        }

        public void Logout()
        {
            // Queues the dialog on the UI thread, so Logout returns at once; the callback runs
            // only after the user answers, and any answer other than yes does nothing.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await _appDialogService.DisplayAlertAsync(_pageDialogService,
                    AppResources.Title_Logout,
                    AppResources.Lbl_LogoutMessage,
                    AppResources.Btn_Yes,
                    AppResources.Btn_No,
                    async (isOk) => {
                    if (isOk)
                        {
                            // LogoutUser posts its own work to the main thread again, so it works
                            // the same whether called from here or directly.
                            LogoutUser();
                        }
                    });
            });
        }
        public void LogoutUser()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {

                // Clearing the device and connection comes first, then the user logout, then the
                // unsubscribe; navigation to the welcome page waits for the unsubscribe task to
                // finish.
                ResetConnection();

                _appContextManager.LogoutUser();

                await _authManager.UnsubscribeHubTopicsAsync();

                await _navigationService.NavigateAsync("../WelcomePage");
            });
        }

        protected void ResetConnection()
        {
            // ResetConnection detaches the current device and sets the connection to 0 with a null
            // string.
            _appContextManager.SetCurrentDevice(null);
            _appContextManager.ModifyConnection(0, (string)null);
        }

        public async Task SelectMenuItem(MenuSubItemType subItem)
        {
            // Stays empty for any subitem the switch does not list, which skips both the page
            // record and the navigation below.
            string strpage = string.Empty;
            switch (subItem)
            {
                case MenuSubItemType.Dashboard:
                    // Most routes start with "../", so Prism removes the current page before
                    // showing the chosen one rather than stacking it.
                    strpage = "../DeviceDashboardPage";
                    break;
                case MenuSubItemType.CellVoltages:
                    strpage = "../DeviceCellVoltagesPage";
                    break;
                case MenuSubItemType.CellTemperatures:
                    strpage = "../DeviceCellTemperaturesPage";
                    break;
                case MenuSubItemType.BypassConsumption:
                    strpage = "../DeviceCellBypassChartPage";
                    break;
                case MenuSubItemType.DataCacheReset:
                    // The reset item clears the cached messages, then shows the cache page.
                    _appContextManager.ResetDataCache();
                    strpage = "../DataCachePage";
                    break;
                case MenuSubItemType.DataCache:
                    strpage = "../DataCachePage";
                    break;
                case MenuSubItemType.TimeSync:
                    strpage = "../TimeSyncPage";
                    break;
                case MenuSubItemType.DeviceSync:
                    strpage = "../DeviceSyncPage";
                    break;
                case MenuSubItemType.SystemHardware:
                    strpage = "../SystemHardwarePage";
                    break;
                case MenuSubItemType.CellMonitorHardware:
                    strpage = "../CellMonitorHardwarePage";
                    break;
                case MenuSubItemType.ChargeControl:
                    strpage = "../ChargeControlPage";
                    break;
                case MenuSubItemType.RemoteDevices:
                    // Unlike the other routes this one has no "../", so the team list is pushed
                    // onto the current stack; the current device and team are also cleared so none
                    // stays selected.
                    strpage = "TeamListPage";

                    _appContextManager.SetCurrentDevice(null);
                    _appContextManager.SetCurrentTeam(null);

                    break;
                case MenuSubItemType.ShuntHardware:
                    strpage = "../ShuntHardwarePage";
                    break;
                case MenuSubItemType.ExpansionsHardware:
                    strpage = "../ExpansionHardwarePage";
                    break;
                case MenuSubItemType.IntegrationHardware:
                    strpage = "../IntegrationHardwarePage";
                    break;
                case MenuSubItemType.CriticalControl:
                    strpage = "../CriticalControlPage";
                    break;
                case MenuSubItemType.DischargeControl:
                    strpage = "../DischargeControlPage";
                    break;
                case MenuSubItemType.ThermalControl:
                    strpage = "../ThermalControlPage";
                    break;
                case MenuSubItemType.RemoteComms:
                    strpage = "../RemoteCommsPage";
                    break;
                case MenuSubItemType.StateOfChargeControl:
                    strpage = "../StateOfChargeControlPage";
                    break;
                case MenuSubItemType.Scheduler:
                    strpage = "../SchedulerControlPage";
                    break;
                case MenuSubItemType.Tools:
                    strpage = "../ToolsPage";
                    break;
                case MenuSubItemType.Settings:
                    strpage = "../UserPreferencesPage";
                    break;
                case MenuSubItemType.SetupWizard:
                    strpage = "../SetupWizardPage";
                    break;
            }

            // The route is stored in the app context before navigation is awaited, so it is
            // recorded even if the navigation does not complete.
            if (!string.IsNullOrEmpty(strpage))
            {
                _appContextManager.SetCurrentPage(strpage);
                await _navigationService.NavigateAsync(strpage);
            }

        }
    }
}
