/*
 * Bundles the shared services a view model needs, such as navigation, app context, page dialogs,
 * events, devices, UDP networking and the back-request listener, into one object. The view models
 * here take it as a single constructor argument and pass it on to their base class. Each service
 * is stored once in a get-only property and cannot be replaced afterwards.
 */
using Garlelio.Core.Communication.Network.Interfaces;
using BrilaRo.Services.Interfaces;
using Garlelio.Managers.Interfaces;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace BrilaRo.Services
{
    public class BaseServices
    {
        /// <summary>
        /// Arguments are stored as given, with no null check, so a null passed in is what the
        /// property returns.
        /// </summary>
        public BaseServices(
            INavigationService navigationService,
            IAppContextManager appContextManager,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator,
            IDeviceManager deviceManager,
            INetUdpService udpService,
            IListenerService listenerService)
        {
            NavigationService = navigationService;
            AppContextManager = appContextManager;
            PageDialogService = pageDialogService;
            EventAggregator = eventAggregator;
            DeviceManager = deviceManager;
            NetUdpService = udpService;
            ListenerService = listenerService;
        }

        public INavigationService NavigationService { get; }

        public IAppContextManager? AppContextManager { get; }

        public IPageDialogService PageDialogService { get; }

        public IEventAggregator EventAggregator { get; }

        public IDeviceManager? DeviceManager { get; }

        public INetUdpService? NetUdpService { get; }

        public IListenerService? ListenerService { get; }
    }
}
