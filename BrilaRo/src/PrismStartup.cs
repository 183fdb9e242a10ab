/*
 * Sets up the app's dependency injection container and its first navigation for a Prism app on the
 * DryIoc container. Configure gives the builder three callbacks: RegisterTypes fills the container
 * through a chain of extension methods grouped by layer, OnInitialized does nothing, and the
 * app-start callback runs InitAsync. InitAsync opens the welcome page, then resolves the menu view
 * model and the app context manager, initialises the context and attaches the idle-session
 * handler. Repositories, managers and MQTT hub services are registered by convention through the
 * RegisterTypes overload with a Type argument, which scans an assembly for classes whose interface
 * is named "I" plus the class name.
 */
using Garlelio.Core.Communication;
using Garlelio.Core.Communication.Broker;
using Garlelio.Core.Communication.Broker.AsyncTx;
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Core.Communication.Interfaces;
using Garlelio.Core.Communication.MQTT;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.Communication.Poller;
using Garlelio.Core.Communication.Network;
using Garlelio.Core.Communication.Network.Interfaces;
using Garlelio.Core.Communication.Transport;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Agent;
using Garlelio.Core.ToolkitBase.Data.Payload.Proxy;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings;
using Garlelio.Data.Interfaces;
using Garlelio.Data.Services;
using Garlelio.Managers.Interfaces;
using Garlelio.Managers.Mappers;
using Garlelio.Repositories.Database;
using Garlelio.Repositories.Interfaces;
using BrilaRo.Platforms;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using BrilaRo.Utils;
using BrilaRo.ViewModels;
using BrilaRo.ViewModels.Configuration;
using BrilaRo.ViewModels.Devices;
using BrilaRo.ViewModels.Dialogs;
using BrilaRo.ViewModels.Tools;
using BrilaRo.Views;
using BrilaRo.Views.Configuration;
using BrilaRo.Views.Dialogs;
using BrilaRo.Views.Tools;
using Mapster;
using MapsterMapper;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using System.Reflection;
using xTimer = Garlelio.Core.ToolkitBase.Interfaces.ITimer;

namespace BrilaRo
{
    internal static class PrismStartup
    {

        public static void Configure(PrismAppBuilder builder)
        {
            // Prism runs the registration callback, then OnInitialized, and only then the
            // app-start lambda, so everything InitAsync resolves is already registered when it
            // runs.
            builder.RegisterTypes(RegisterTypes).OnInitialized(OnInitialized).OnAppStart(async (containerRegistry, navigationService) =>  await InitAsync(containerRegistry, navigationService));
        }

        /// <summary>
        /// Setup runs in a ContinueWith on the navigation task rather than after an await, and the
        /// antecedent task is discarded, so the context is initialised however the first navigation
        /// ends.
        /// </summary>
        static async Task InitAsync(IContainerProvider container, INavigationService navigationService)
        {
            // With no continuation options, this block runs whether the navigation completed,
            // faulted or was cancelled. The returned continuation task is what InitAsync awaits.
            await navigationService.NavigateAsync("NavigationPage/WelcomePage").ContinueWith(_ =>
            {
                // The menu's view model handles the hub's forced logout, so it exists from the start.
                container.Resolve<MenuViewViewModel>();
                // The context manager is resolved after the menu view model so that the view model
                // is already listening when Init starts the session machinery.
                var context = container.Resolve<IAppContextManager>();
                context.Init();
                // The idle handler is attached only after Init returns. Anything Init triggers
                // before this line sees whatever handler was set before. The monitor calls it from a
                // timer thread, so the navigation is handed to the UI thread.
                context.SessionManager.TerminateAppIdleSession = async () => await MainThread.InvokeOnMainThreadAsync(() => navigationService.NavigateAsync("NavigationPage/IdleWarningPage"));
            });
        }

        /// <summary>
        /// Each helper below is an extension method on the same registry. All registration happens
        /// here, before the container resolves anything.
        /// </summary>
        static void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterViews();
            containerRegistry.RegisterRepositories();
            containerRegistry.RegisterServices();
            containerRegistry.RegisterManagers();
            containerRegistry.RegisterUtilities();
            containerRegistry.RegisterCore();
            containerRegistry.RegisterCoreBrokers();
        }

        /// <summary>
        /// RegisterForNavigation pairs each page with its view model and keys the pair by the page
        /// class name. InitAsync uses that key as a path segment, for example "WelcomePage".
        /// </summary>
        static void RegisterViews(this IContainerRegistry containerRegistry)
        {
            // Register View

            containerRegistry.RegisterForNavigation<WelcomePage, WelcomePageViewModel>();
            containerRegistry.RegisterForNavigation<ConnectionSelectionPage, ConnectionSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<WifiDeviceSelectionPage, WifiDeviceSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<RegistrationPage, RegistrationPageViewModel>();
            containerRegistry.RegisterForNavigation<VerificationPage, VerificationPageViewModel>();
            containerRegistry.RegisterForNavigation<ForgotPasswordPage, ForgotPasswordPageViewModel>();
            containerRegistry.RegisterForNavigation<ToolsPage, ToolsPageViewModel>();
            containerRegistry.RegisterForNavigation<UserPreferencesPage, UserPreferencesPageViewModel>();
            containerRegistry.RegisterForNavigation<TeamListPage, TeamListPageViewModel>();
            containerRegistry.RegisterForNavigation<TeamDeviceListPage, TeamDeviceListPageViewModel>();
            containerRegistry.RegisterForNavigation<DeviceDashboardPage, DeviceDashboardPageViewModel>();
            containerRegistry.RegisterForNavigation<DeviceCellVoltagesPage, DeviceCellVoltagePageViewModel>();
            containerRegistry.RegisterForNavigation<DeviceCellTemperaturesPage, DeviceCellTemperaturesPageViewModel>();
            containerRegistry.RegisterForNavigation<DeviceCellBypassChartPage, DeviceCellBypassChartPageViewModel>();
            containerRegistry.RegisterForNavigation<SystemHardwarePage, SystemHardwarePageViewModel>();
            containerRegistry.RegisterForNavigation<CellMonitorHardwarePage, CellMonitorHardwarePageViewModel>();
            containerRegistry.RegisterForNavigation<ShuntHardwarePage, ShuntHardwarePageViewModel>();
            containerRegistry.RegisterForNavigation<ExpansionHardwarePage, ExpansionHardwarePageViewModel>();
            containerRegistry.RegisterForNavigation<IntegrationHardwarePage, IntegrationHardwarePageViewModel>();
            containerRegistry.RegisterForNavigation<CriticalControlPage, CriticalControlPageViewModel>();
            containerRegistry.RegisterForNavigation<ChargeControlPage, ChargeControlPageViewModel>();
            containerRegistry.RegisterForNavigation<DischargeControlPage, DischargeControlPageViewModel>();
            containerRegistry.RegisterForNavigation<ThermalControlPage, ThermalControlPageViewModel>();
            containerRegistry.RegisterForNavigation<RemoteCommsPage, RemoteCommsPageViewModel>();
            containerRegistry.RegisterForNavigation<StateOfChargeControlPage, StateOfChargeControlPageViewModel>();
            containerRegistry.RegisterForNavigation<SchedulerControlPage, SchedulerControlPageViewModel>();
            containerRegistry.RegisterForNavigation<SetupWizardPage, SetupWizardPageViewModel>();
            containerRegistry.RegisterForNavigation<DataCachePage, DataCacheViewModel>();
            containerRegistry.RegisterForNavigation<IdleWarningPage, IdleWarningPageViewModel>();
            containerRegistry.RegisterForNavigation<TimeSyncPage, TimeSyncPageViewModel>();
            containerRegistry.RegisterForNavigation<DeviceSyncPage, DeviceSyncViewModel>();

            // As a singleton, the instance resolved in InitAsync is the same one every later
            // resolve returns, so its forced-logout handling stays alive for the whole app run.
            containerRegistry.RegisterSingleton<MenuViewViewModel>();
            // One shared status icons view model means every view that binds to it shows the same
            // state.
            containerRegistry.RegisterSingleton<StatusIconsViewModel>();

            containerRegistry.RegisterForNavigation<ControlsPage, ControlsPageViewModel>();
            containerRegistry.RegisterForNavigation<ListSelectionPage, ListSelectionPageViewModel>();

            // These are registered with the dialog service, not for navigation, so they are opened
            // as dialogs and not by navigation path.
            containerRegistry.RegisterDialog<NumpadDialog, NumpadDialogViewModel>();
            containerRegistry.RegisterDialog<PinCodeDialog, PinCodeDialogViewModel>();
            containerRegistry.RegisterDialog<PickerDialog, PickerDialogViewModel>();
            containerRegistry.RegisterDialog<ShuntMetricsDialog, ShuntMetricsDialogViewModel>();
        }

        static void RegisterRepositories(this IContainerRegistry containerRegistry)
        {
            // A single database instance is shared by all repositories.
            containerRegistry.RegisterSingleton<IAppDatabase, AppDatabase>();
            // Every public class in the assembly of IRepository whose same-named interface derives
            // from IRepository becomes a singleton.
            containerRegistry.RegisterTypes(typeof(IRepository));
        }

        static void RegisterServices(this IContainerRegistry containerRegistry)
        {
            // BaseServices is registered by its concrete type, so consumers ask for the class
            // itself.
            containerRegistry.RegisterScoped<BaseServices>();
            containerRegistry.RegisterScoped<IAppDialogService, AppDialogService>();
            // Transient: every resolve builds a new MenuNavigationService.
            containerRegistry.Register<IMenuNavigationService, MenuNavigationService>();
            containerRegistry.RegisterSingleton<IOrientationService, OrientationService>();
            containerRegistry.RegisterScoped<ICountryService, CountryService>();
            containerRegistry.RegisterSingleton<IListenerService, ListenerService>(); 
            containerRegistry.RegisterSingleton<Garlelio.Common.Toolkit.Logging.ILoggingService, Garlelio.Common.Toolkit.Logging.LoggingService>();
        }

        static void RegisterCore(this IContainerRegistry containerRegistry)
        {
            // This scans the assembly of IMqttHubService and registers as singletons only the
            // pairs whose interface derives from IMqttHubService.
            containerRegistry.RegisterTypes(typeof(IMqttHubService));

            containerRegistry.RegisterSingleton<IDeviceMqttService, DeviceMqttService>();
            containerRegistry.RegisterSingleton<IMqttLicensing, MqttLicensing>();
            containerRegistry.RegisterSingleton<IClientContext, ClientContext>();
            containerRegistry.RegisterSingleton<IMqttRxVerifyCloudKey, MqttRxVerifyCloudKey>();

            containerRegistry.RegisterSingleton<IDataCache, DataCache>();
            containerRegistry.RegisterSingleton<ISettingsManager, SettingsManager>();
            // The shared instance, the one SettingsManager.Save writes to disk.
            containerRegistry.RegisterInstance<IWatchMonToolkitSettings>(CustomProperties<WatchMonToolkitSettings>.Settings.Current);
            // The broker, proxy, agents, schedulers and pollers below are all singletons, so the
            // types that take them share one instance of each.
            containerRegistry.RegisterSingleton<IConnectionBroker, ConnectionBroker>();
            containerRegistry.RegisterSingleton<ISenderProxy, SenderProxy01>();
            containerRegistry.RegisterSingleton<IConnectionMsgHeader, ConnectionStats>();
            containerRegistry.RegisterSingleton<IDataAgent, DataAgent>();
            containerRegistry.RegisterSingleton<IAuthorisationAgent, AuthorisationAgent>();
            containerRegistry.RegisterSingleton<IMonitorAgent, MonitorAgent>();
            containerRegistry.RegisterSingleton<IWhatIsMyAgent, WhatIsMyAgent>();
            containerRegistry.RegisterSingleton<IWatchDogAgent, WatchDogAgent>();
            containerRegistry.RegisterSingleton<IPresetSetupAgent, PresetSetupAgent>();
            containerRegistry.RegisterSingleton<ILiveDisplayStatusSchema, LiveDisplayStatusSchema>();
            containerRegistry.RegisterSingleton<ICmdSchedulerMQTT, CmdSchedulerMQTT>();
            containerRegistry.RegisterSingleton<ICmdScheduler, CmdScheduler>();
            containerRegistry.RegisterSingleton<INetSlipTxPoller, NetSlipTxPoller>();
            containerRegistry.RegisterSingleton<IMqttSetupManager, MqttSetupManager>();
            containerRegistry.RegisterSingleton<IMqttService, MqttService>();
            containerRegistry.RegisterSingleton<ICmdWebPoller, CmdWebPoller>();
            containerRegistry.RegisterSingleton<ISlipProcessor, SlipProcessor>();
            containerRegistry.RegisterSingleton<INetUdpService, NetUdpService>();
        }

        static void RegisterManagers(this IContainerRegistry containerRegistry)
        {
            // Mapster's global config is registered as an instance, so the mapper resolved from
            // the container uses the same mappings as code that maps through the global settings.
            containerRegistry.RegisterInstance(TypeAdapterConfig.GlobalSettings);
            // Both imported namespaces contain a class named ServiceMapper, so each registration
            // names its full type. The Mapster one serves IMapper per scope, and the Garlelio one
            // serves IServiceMapper as a singleton.
            containerRegistry.RegisterScoped<IMapper, MapsterMapper.ServiceMapper>();
            containerRegistry.RegisterSingleton<IServiceMapper, Garlelio.Managers.Mappers.ServiceMapper>();
            // Managers follow the same naming convention and are registered as singletons when
            // their interface derives from IManager.
            containerRegistry.RegisterTypes(typeof(IManager));
        }

        static void RegisterUtilities(this IContainerRegistry containerRegistry)
        {
            // MAUI's static device info and preferences objects are registered as instances, so
            // consumers receive them through injection and do not read the statics themselves.
            containerRegistry.RegisterInstance(DeviceInfo.Current);
            containerRegistry.RegisterInstance(Preferences.Default);
            // Transient, so each consumer gets its own AppTimer. The xTimer alias selects the
            // toolkit's ITimer interface by name.
            containerRegistry.Register<xTimer, AppTimer>();
        }

        /// <summary>
        /// Each setup transmitter is a singleton. These are listed by hand and not scanned: for
        /// example, ControlChargeTx does not implement an interface named IControlChargeTx, so the
        /// naming convention would not pair it with IControlChargeSetupTx.
        /// </summary>
        static void RegisterCoreBrokers(this IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ISystemSetupTx, SystemSetupTx>();
            containerRegistry.RegisterSingleton<ICellMonHardwareSetupTx, CellMonHardwareSetupTx>();
            containerRegistry.RegisterSingleton<IShuntSetupTx, ShuntSetupTx>();
            containerRegistry.RegisterSingleton<IExpansionSetupTx, ExpansionSetupTx>();
            containerRegistry.RegisterSingleton<IIntegrationHardwareSetupTx, IntegrationHardwareSetupTx>();
            containerRegistry.RegisterSingleton<IControlThermalSetupTx, ControlThermalSetupTx>();
            containerRegistry.RegisterSingleton<IControlChargeSetupTx, ControlChargeTx>();
            containerRegistry.RegisterSingleton<ICriticalSetupTx, CriticalSetupTx>();
            containerRegistry.RegisterSingleton<IControlDischargeSetupTx, ControlDischargeSetupTx>();
            containerRegistry.RegisterSingleton<IRemoteCommsSetupTx, RemoteCommsSetupTx>();
            containerRegistry.RegisterSingleton<IControlSoCLimitSetupTx, ControlSoCLimitSetupTx>();
            containerRegistry.RegisterSingleton<IControlSchedulerSetupTx, ControlSchedulerSetupTx>();
            containerRegistry.RegisterSingleton<ITimeSyncSetupTx, TimeSyncSetupTx>();
            containerRegistry.RegisterSingleton<IMqttTimingSetupTx, MqttTimingSetupTx>();
            containerRegistry.RegisterSingleton<IWizardPrelimSetupTx, WizardPrelimSetupTx>();
            containerRegistry.RegisterSingleton<IMqttPropSetupTx, MqttPropSetupTx>();
            containerRegistry.RegisterSingleton<IMqttProvisionSetupTx, MqttProvisionSetupTx>();
            containerRegistry.RegisterSingleton<IWizardAfterSetupTx, WizardAfterSetupTx>();
        }

        /// <summary>
        /// Nothing runs between registration and app start. Startup work lives in InitAsync.
        /// </summary>
        static void OnInitialized(IContainerProvider container)
        {

        }

        /// <summary>
        /// Registers classes by naming convention. For a class named MqttService, GetInterface
        /// looks for an implemented interface named IMqttService. The pair is kept only if that
        /// interface is, or derives from, typeInterface.
        /// </summary>
        static void RegisterTypes (this IContainerRegistry containerRegistry, Type typeInterface)
        {
            // GetExportedTypes returns only public types, so internal classes are never registered
            // this way. Abstract classes are excluded because the container could not construct
            // them.
            var objects = typeInterface.Assembly.GetExportedTypes()
                                                .Where(t => t.IsClass && !t.IsAbstract)
                                                .Select(t => new { Service = t.GetInterface("I" + t.Name), Implementation = t })
                                                .Where(t => t.Service != null);

            foreach (var obj in objects)
            {
                // This check keeps classes in the scanned assembly that follow the naming pattern
                // but belong to another layer from being registered by this call.
                if (typeInterface.IsAssignableFrom(obj.Service))
                {
                    // Every matched pair becomes a singleton, whatever lifetime the class might
                    // otherwise need.
                    containerRegistry.RegisterSingleton(obj.Service, obj.Implementation);
                }
            }
        }
    }
}
