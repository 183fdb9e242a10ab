/*
 * Declares the app-wide session context that pages and services share. It covers the logged-in
 * user, the team and device in use, page navigation history, the current transport, and the
 * connection, cache and scheduler services. State is read through get-only properties and changed
 * through the Set, Reset and Modify methods. Changes are reported through four delegate-typed
 * properties that a subscriber assigns.
 */
using Garlelio.Common.Enums;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Entities;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using System.Collections.Generic;

namespace Garlelio.Managers.Interfaces
{
    /// <summary>
    /// Handler receives the transport mode the connection was switched to.
    /// </summary>
    public delegate void ConnectionModifiedDelegate(TransportModes mode);

    /// <summary>
    /// The nullable parameter lets a handler receive null, matching SetCurrentDevice, which also
    /// accepts null.
    /// </summary>
    public delegate void SelectedDeviceChangedDelegate(DeviceEntity? device);

    public delegate void SelectedTeamChangedDelegate(TeamEntity? team);

    public delegate void BatPingDelegate(TeamBatPingRequestEntity ping);

    /// <summary>
    /// The session context of the app (see AppContextManager).
    /// </summary>
    public interface IAppContextManager : IManager
    {
        ISessionManager SessionManager { get; }
        /// <summary>
        /// A stack, so the most recently pushed page name comes off first; ResetPreviousPages
        /// empties it.
        /// </summary>
        Stack<string> PreviousPages { get; }
        MenuSubItemType CurrentMenuItemType { get; }
        TransportModes CurrentConnection { get; }
        /// <summary>
        /// These are settable delegate properties rather than events, so assigning one replaces any
        /// handler set before.
        /// </summary>
        ConnectionModifiedDelegate ConnectionModified { get; set; }
        SelectedDeviceChangedDelegate SelectedDeviceChanged { get; set; }
        SelectedTeamChangedDelegate SelectedTeamChanged { get; set; }
        BatPingDelegate DevicePing { get; set; }
        string SessionId { get; }
        string LoggedInUserId { get; }
        bool RememberLogin { get; set; }
        TeamEntity CurrentTeam { get; }
        DeviceContextEntity CurrentDevice { get; }
        UserContextEntity CurrentUser { get; }
        CurrentPageInfoEntity CurrentPageInfo { get; }
        MiscContextEntity Misc { get; }
        IDataCache DataCache { get; }
        IConnectionBroker Broker { get; }
        IConnectionMsgHeader ConnectionStats { get; }
        IMqttSetupManager MqttSetupManager { get; }
        ISenderProxy CmdTx { get; }
        ICmdSchedulerMQTT CmdScheduler { get; }
        ICmdScheduler BrokerScheduler { get; }
        IDataAgent DataAgent { get; }
        IWatchMonToolkitSettings Settings { get; }

        void Init();
        void SetCurrentConnection(TransportModes mode);
        void SetCurrentPageInfo(CurrentPageInfoEntity pageInfo);
        void SetCurrentPage(string pageName);
        void ResetPreviousPages();
        /// <summary>
        /// Both arguments are optional: systemId defaults to 0 and portName to null.
        /// </summary>
        void ModifyConnection(decimal systemId = 0, string? portName = null);
        void SetLoggedInUser(string userId);
        void SetRememberLogin(bool rememberLogin);
        void SetCurrentUser(UserLogonResponseEntity? user);
        void SetCurrentTeam(TeamEntity? team);
        void SetCurrentDevice(DeviceEntity? device);
        void SetMisc(MiscContextEntity misc);
        void SetCurrentMenuItemType(MenuSubItemType menuItemType);
        void ResetDataCache();
        void LogoutUser();
        void SetMqttSetupCurrentDevice();
    }
}
