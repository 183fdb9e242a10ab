/*
 * Keeps the app's shared session state and saves most of it through the preference store, so Init
 * can restore it on the next start. That state covers the user, team, device, page and menu
 * choice, plus the transport link. Init must run once after construction: it reads the saved
 * values, seeds the page back-stack, resets the data cache, starts the broker poller and refreshes
 * the link. Each setter updates the in-memory property, writes or removes the matching preference
 * key, and raises its change delegate where one exists. Selecting a device also starts or stops
 * the MQTT command scheduler, whose ping ticks are turned here into ping requests handed to
 * DevicePing.
 */
using Garlelio.Common.Enums;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Entities;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Managers.Interfaces;
using System;
using System.Collections.Generic;


namespace Garlelio.Managers
{
    public class AppContextManager : IAppContextManager
    {
        private readonly IPreferenceManager _preferenceManager;

        public ISessionManager SessionManager { get; private set; }

        /// <summary>
        /// Back-stack of page names, pushed by Init and on every page change. The top is therefore
        /// the current page rather than the one before it, and empty names are never pushed.
        /// </summary>
        public Stack<string> PreviousPages { get; private set; } = new Stack<string>();

        public AppContextManager(IPreferenceManager preferenceManager,
                              ISessionManager sessionManager, IDataCache dataCache,IConnectionMsgHeader connectionStats,
                              IConnectionBroker broker, IMqttSetupManager mqttSetupManager, IWatchMonToolkitSettings settings,
                              ISenderProxy cmdTx, ICmdSchedulerMQTT cmdScheduler, ICmdScheduler brokerScheduler
                              ,IDataAgent dataAgent
                              )
        {
            _preferenceManager = preferenceManager;
            SessionManager = sessionManager;
            DataCache = dataCache;
            ConnectionStats = connectionStats;
            Broker = broker;
            MqttSetupManager = mqttSetupManager;
            Settings = settings;
            CmdTx = cmdTx;
            CmdScheduler = cmdScheduler;
            BrokerScheduler = brokerScheduler;
            DataAgent = dataAgent;

            // Each DevicePing tick from the MQTT command scheduler becomes a PingDevice call; the
            // handler is attached for the manager's lifetime and is never detached in this class.
            CmdScheduler.DevicePing += (e,x)=>  PingDevice();
            
        }

        public MenuSubItemType CurrentMenuItemType { get; private set; }

        /// <summary>
        /// Reads the mode from the broker on every access, so it reflects SetCurrentConnection
        /// straight away; a null broker reads as None.
        /// </summary>
        public TransportModes CurrentConnection => Broker?.TransportMode ?? TransportModes.None;

        public ConnectionModifiedDelegate ConnectionModified { get; set; }

        public SelectedDeviceChangedDelegate SelectedDeviceChanged { get; set; }

        public SelectedTeamChangedDelegate SelectedTeamChanged { get; set; }

        public BatPingDelegate DevicePing { get; set; }

        public string SessionId { get; private set; }

        public string LoggedInUserId { get; private set; }

        public bool RememberLogin { get; set; }
        public TeamEntity CurrentTeam { get; private set; }
        public DeviceContextEntity CurrentDevice { get; private set; }
        public UserContextEntity CurrentUser { get; private set; }
        public CurrentPageInfoEntity CurrentPageInfo { get; private set; }
        public MiscContextEntity Misc { get; private set; }
        public IDataCache DataCache { get; private set; }
        public IConnectionBroker Broker { get;}
        public  IConnectionMsgHeader ConnectionStats { get;}
        public IMqttSetupManager MqttSetupManager { get; }
        public ISenderProxy CmdTx { get;}
        public ICmdSchedulerMQTT CmdScheduler { get;}
        public  ICmdScheduler BrokerScheduler { get;}
        public IDataAgent DataAgent { get;}
        public IWatchMonToolkitSettings Settings { get;}

        public void Init()
        {
            // With no stored value the default TeamScreen is read, and a stored number with no
            // matching MenuSubItemType member also falls back to TeamScreen.
            int value = _preferenceManager.Get("MenuItemTypeValue", (int)MenuSubItemType.TeamScreen);
            CurrentMenuItemType = Enum.IsDefined(typeof(MenuSubItemType), value) ? (MenuSubItemType)value : MenuSubItemType.TeamScreen;

            SessionId = SessionManager.GetSessionId();

            // The session id is copied into the cache's user record before ResetDataCache runs
            // further down.
            DataCache.CurrentUser.SessionID = SessionId;


            LoggedInUserId = _preferenceManager.Get<string>("LoggedInUserId", string.Empty);
            RememberLogin = _preferenceManager.Get("RememberLogin", false);
            CurrentTeam = _preferenceManager.Get<TeamEntity>("Team", default);
            CurrentDevice = _preferenceManager.Get<DeviceContextEntity>("Device", default);
            CurrentUser = _preferenceManager.Get<UserContextEntity>("UserInfo", default);
            CurrentPageInfo = _preferenceManager.Get<CurrentPageInfoEntity>("CurrentPageInfo", default);
            // Seeds the back-stack with the restored page, but only if that page had a name.
            PushToPrevious();
            // The cache is reset and the broker poller started before the broker is asked to
            // refresh its connection.
            ResetDataCache();
            Broker.RefreshConnection(); 


        }
        /// <summary>
        /// Last raw device passed to SetCurrentDevice, stamped onto each page info. It stays null
        /// after start-up until a device is selected again, because Init restores only the
        /// DeviceContextEntity.
        /// </summary>
        private DeviceEntity deviceEntity;

        /// <summary>
        /// Only tells the broker to store the mode; it neither calls ModifyConnection nor re-checks
        /// whether the device ping scheduler should run.
        /// </summary>
        public void SetCurrentConnection(TransportModes mode)
        {
            Broker.SaveMode(mode);
        }




        /// <summary>
        /// Overwrites the caller's entity with the live transport mode, Misc and last selected
        /// device, then stores and persists it. Its page name is pushed only after that, so the
        /// pushed name is the new page.
        /// </summary>
        public void SetCurrentPageInfo(CurrentPageInfoEntity pageInfo)
        {
            pageInfo.CurrentConnection = CurrentConnection;
            pageInfo.Misc = Misc;
            pageInfo.DeviceEntity = deviceEntity;
            CurrentPageInfo = pageInfo;
            _preferenceManager.Set("CurrentPageInfo", pageInfo);
            PushToPrevious();

            // Stack enumeration runs top first, so the debug output lists the newest page first.
            foreach( var page in PreviousPages)
            {
                System.Diagnostics.Debug.WriteLine($"Prev Page {page}");
            }
        }
        public void SetCurrentPage(string pageName)
        {
            // Only Page is set here; SetCurrentPageInfo fills in the connection, Misc and device.
            SetCurrentPageInfo(new ()
            {
               Page = pageName
            });
        }
        private void PushToPrevious()
        {
            if (!string.IsNullOrEmpty(CurrentPageInfo?.Page))
            {
                PreviousPages.Push(CurrentPageInfo.Page);
            }
        }

        public void ResetPreviousPages() => PreviousPages.Clear();

        /// <summary>
        /// Acts on whichever mode the broker currently holds: portName is used only for Serial and
        /// UsbLegacy, and systemId only for Wi-Fi.
        /// </summary>
        public void ModifyConnection(decimal systemId = 0, string? portName = null)
        {

            switch (CurrentConnection)
            {
                case TransportModes.None:
                    Broker.ModifyConnectionNone();
                    break;

                case TransportModes.Serial:
                    Broker.ModifyConnectionUsb(portName);
                    break;

                case TransportModes.Wifi:
                    // The decimal-to-ushort cast drops the fraction and throws OverflowException
                    // outside 0–65535. For example, 12.7 becomes 12, while 70000 throws before the
                    // broker is called.
                    Broker.ModifyConnectionWifi((ushort)systemId);
                    break;

                case TransportModes.MQTT:
                    Broker.ModifyConnectionMQTT();
                    break;

                case TransportModes.UsbLegacy:
                    Broker.ModifyConnectionUsbLegacy(portName);
                    break;
            }

            // Listeners get the mode even for None or for a mode with no case above, where the
            // broker receives no call.
            ConnectionModified?.Invoke(CurrentConnection);
        }

        public void SetLoggedInUser(string userId)
        {
            LoggedInUserId = userId;
            _preferenceManager.Set("LoggedInUserId", userId);
        }

        public void SetRememberLogin(bool rememberLogin)
        {
            RememberLogin = rememberLogin;
            _preferenceManager.Set("RememberLogin", rememberLogin);
        }

        /// <summary>
        /// A null user signs out locally: LoggedInUserId and its preference become null and the
        /// stored user info is removed. DataCache.CurrentUser.UserID is left as it was.
        /// </summary>
        public void SetCurrentUser(UserLogonResponseEntity? user)
        {
            var loggedInUserId = user?.UserId;

            LoggedInUserId = loggedInUserId;
            _preferenceManager.Set("LoggedInUserId", loggedInUserId);

            if (user != null)
            {
                var userContext = new UserContextEntity
                {
                    Email = user.Email,
                    UserId = user.UserId,
                    Roles = user.Roles,                    
                };

                _preferenceManager.Set("UserInfo", userContext);
                CurrentUser = userContext;
                DataCache.CurrentUser.UserID = loggedInUserId;
            }
            else
            {
                CurrentUser = null;
                _preferenceManager.Remove("UserInfo");
            }
        }
        public void SetCurrentTeam(TeamEntity? team)
        {
            if (team != null)
                _preferenceManager.Set("Team", team);
            else
                _preferenceManager.Remove("Team");

            CurrentTeam = team;
            // Fires after the property is set, passing null when the team is cleared.
            SelectedTeamChanged?.Invoke(team);
        }

        public void SetCurrentDevice(DeviceEntity? device)
        {
            // Updated even for null, so page infos set after a clear carry no device.
            deviceEntity = device;
            DeviceContextEntity deviceContext = null;

            if (device != null)
            {
                // Topics are built from the serial number: serial 1234 gives "BAT/1234/d/",
                // "BAT/1234/dat", "BAT/1234/cmd" and "BAT/1234/license".
                deviceContext = new DeviceContextEntity
                {
                    Name = device.Name,
                    DeviceId = device.Id,
                    SerialNumber = device.SerialNumber,
                    DatCacheTopic = string.Format("BAT/{0}/d/", device.SerialNumber),
                    DatTopic = string.Format("BAT/{0}/dat", device.SerialNumber),
                    CmdTopic = string.Format("BAT/{0}/cmd", device.SerialNumber),
                    LicenseTopic = string.Format("BAT/{0}/license", device.SerialNumber)
                };

                _preferenceManager.Set("Device", deviceContext);
            }
            else
            {
                _preferenceManager.Remove("Device");
            }

            CurrentDevice = deviceContext;

            // Must follow the CurrentDevice assignment, because SetDevicePing tests that property.
            SetDevicePing();



            SelectedDeviceChanged?.Invoke(device);            
        }
        void SetDevicePing()
        {
            // Stopping first ends any earlier run. The scheduler restarts only with a device and
            // an MQTT link, so on Serial, Wi-Fi or None no pings are raised.
            CmdScheduler.Stop();
            if(CurrentDevice != null && CurrentConnection == TransportModes.MQTT)
            {
                CmdScheduler.Start();
            }
        }


        /// <summary>
        /// Kept only in memory and never persisted; it feeds page infos, SetMqttSetupCurrentDevice
        /// and ping requests.
        /// </summary>
        public void SetMisc(MiscContextEntity misc)
        {
            Misc = misc;
        }

        public void SetCurrentMenuItemType(MenuSubItemType menuItemType)
        {
            CurrentMenuItemType = menuItemType;
            _preferenceManager.Set("MenuItemTypeValue", (int)menuItemType);
        }

        public void ResetDataCache()
        {
            DataCache.Reset();
            // The link's poller asks for the setup records again (on Wi-Fi it asks once per start).
            BrokerScheduler.Start();
        }
        /// <summary>
        /// Clears the saved login, remember flag, device and menu choice, and stops the ping
        /// scheduler. CurrentDevice and CurrentMenuItemType still keep their in-memory values until
        /// they are set again.
        /// </summary>
        public void LogoutUser()
        {
            LoggedInUserId = null;
            _preferenceManager.Remove("LoggedInUserId");
            _preferenceManager.Remove("RememberLogin");
            _preferenceManager.Remove("Device");
            CmdScheduler.Stop();
            _preferenceManager.Remove("MenuItemTypeValue");
            // Fetches the session id with the flag set to true; unlike in Init, the result is not
            // copied into DataCache.CurrentUser.
            SessionId = SessionManager.GetSessionId(true);

            // SetCurrentTeam raises SelectedTeamChanged with null, and SetCurrentUser writes a
            // null LoggedInUserId to preferences again and removes the user info.
            SetCurrentTeam(null);
            SetCurrentUser(null);
        }


        /// <summary>
        /// CurrentDevice must be set, since its members are read without a null check. Misc may be
        /// null, which leaves AppId and IpAdrText null.
        /// </summary>
        public void SetMqttSetupCurrentDevice()
        {
            MqttSetupManager.TopicCmd = CurrentDevice.CmdTopic;
            MqttSetupManager.TopicData = CurrentDevice.DatTopic;
            MqttSetupManager.TopicDatCache = CurrentDevice.DatCacheTopic;
            MqttSetupManager.TopicLicense = CurrentDevice.LicenseTopic;
            MqttSetupManager.SerialNo = (uint)CurrentDevice.SerialNumber;
            MqttSetupManager.AppId = Misc?.App;
            MqttSetupManager.IpAdrText = Misc?.IpAddress;
            Settings.SystemID = (ushort)CurrentDevice.DeviceId;


        }
        /// <summary>
        /// CurrentTeam and CurrentDevice are both read without null checks, while SetDevicePing
        /// only ensures a device exists before the scheduler starts.
        /// </summary>
        private  void PingDevice()
        {
            // The client time is UTC at whole-second precision, in the form yyyy-MM-ddTHH:mm:ssZ.
            TeamBatPingRequestEntity entity = new()
            {
                UserId = LoggedInUserId,
                TeamId = CurrentTeam.TeamId,
                SerialNo = CurrentDevice.SerialNumber,
                IPAdr = Misc?.IpAddress,
                App = Misc?.App,
                ClientUtc = $"{DateTime.UtcNow:yyyy-MM-ddTHH:mm:ssZ}"
            };

            
            DevicePing?.Invoke(entity);
        }
    }
}
