/*
 * Keeps local device records in step with device messages that arrive over MQTT or UDP, and
 * forwards team-device requests to the hub. ConnectionModified chooses which transport events feed
 * ProcessData. ProcessData switches on the update status and copies values from the shared data
 * cache into repository rows. After a write it raises DeviceDataUpdated with an entity rebuilt by
 * GetDeviceAsync. Row writes go through RunSerial one at a time, and cell nodes use their own
 * semaphore. Many handlers start background work and return at once, so callers see results
 * through the events rather than through return values.
 */
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.Communication.Network.Interfaces;
using Garlelio.Core.ToolkitBase;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Payload.Json.Tx;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Entities;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Managers.Interfaces;
using Garlelio.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Garlelio.Managers
{
    public partial class DeviceManager : ManagerBase, IDeviceManager
    {
        private readonly IAppContextManager _appContextManager;
        private readonly IDeviceHubService _deviceHubService;
        private readonly IDeviceRepository _deviceRepository;
        private readonly IDeviceMqttService _deviceMqttService;
        private readonly Garlelio.Core.ToolkitBase.Interfaces.ISenderProxy _senderProxy;
        private readonly INetUdpService _netUdpService;
        private readonly IMqttService _mqttService;
        /// <summary>
        /// Shared live-status instance. ProcessData copies each incoming live status into it,
        /// together with the heartbeat time.
        /// </summary>
        private readonly Garlelio.Core.ToolkitBase.Interfaces.ILiveDisplayStatusSchema _liveDisplayStatusSchema;
        /// <summary>
        /// Acknowledged on each live status and on each UpdateUI message whose timestamp differs
        /// from the last one.
        /// </summary>
        private readonly Garlelio.Core.ToolkitBase.Interfaces.ICmdSchedulerMQTT _cmdSchedulerMQTT;

        /// <summary>
        /// Last timestamp seen with an UpdateUI message, starting at null. The UDP path always
        /// passes null, so on Wifi the comparison never differs and UpdateUI never acknowledges.
        /// </summary>
        private DateTime? prev_timestamp;
        /// <summary>
        /// Guards SaveCellNodes only, so two node saves cannot interleave their count check, clear
        /// and insert. Row updates use _rowGate instead.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// The device-row updates run one at a time: each replaces rows by delete-then-insert, so two
        /// overlapping for the same row (live and rapid status both write the cell stats, a picked device
        /// and the hub's device list both write the device) fail the second insert.
        /// </summary>
        private readonly SemaphoreSlim _rowGate = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Queues the work on the thread pool and holds _rowGate for its whole run, releasing it
        /// even when the work throws. The returned task ends with the work and carries its
        /// exceptions. Every caller except SaveDevice discards it.
        /// </summary>
        private Task RunSerial(Func<Task> work) => Task.Run(async () =>
        {
            await _rowGate.WaitAsync();
            try { await work(); }
            finally { _rowGate.Release(); }
        });

        /// <summary>
        /// Stores the services and hooks two app-context events. No transport handler is attached
        /// until ConnectionModified is raised.
        /// </summary>
        public DeviceManager(IManagerToolkit managerToolkit,
            Interfaces.IAppContextManager appContextManager,
            IDeviceHubService deviceHubService,
            Garlelio.Repositories.Interfaces.IDeviceRepository deviceRepository,
            Core.Communication.MQTT.Interfaces.IDeviceMqttService deviceMqttService,
            Garlelio.Core.ToolkitBase.Interfaces.ISenderProxy senderProxy,
            Core.Communication.Network.Interfaces.INetUdpService netUdpService,
            Core.Communication.MQTT.Interfaces.IMqttService mqttService,
            Core.ToolkitBase.Interfaces.ILiveDisplayStatusSchema liveDisplayStatusSchema,
            Core.ToolkitBase.Interfaces.ICmdSchedulerMQTT cmdSchedulerMQTT) : base(managerToolkit)
        {
            _appContextManager = appContextManager;
            _deviceHubService = deviceHubService;
            _deviceRepository = deviceRepository;
            _deviceMqttService = deviceMqttService;
            _senderProxy = senderProxy;
            _netUdpService = netUdpService;
            _mqttService = mqttService;
            _liveDisplayStatusSchema = liveDisplayStatusSchema;
            _cmdSchedulerMQTT = cmdSchedulerMQTT;
            _appContextManager.ConnectionModified += ConnectionModified;
            // The ping task is discarded, so the event handler returns before the hub call
            // finishes.
            _appContextManager.DevicePing += (ping) => { _ = BatPingAsync(ping); };
        }

        /// <summary>
        /// Passed straight through from the MQTT service.
        /// </summary>
        public byte PollTxToken => _mqttService.PollTxToken;

        public event EventHandler<TeamDeviceListResponseEntity> DeviceListMessageReceived;
        public event EventHandler<TeamDeviceAddResponseEntity> DeviceAddMessageReceived;
        public event EventHandler<TeamDeviceRemoveResponseEntity> DeviceRemoveMessageReceived;
        /// <summary>
        /// Matches the topic by suffix. The three checks are separate ifs, so a topic ending in
        /// more than one path fires each matching branch. Events are raised with a null sender.
        /// </summary>
        private void OnHubMessageReceivedHandler(object sender, Core.ToolkitBase.EventArgs.HubResponseEventArgs e)
        {
            if(e.Topic.EndsWith(Core.ToolkitBase.Constants.CmdTopics.HubTeamDeviceListPath))
            {
                var entity = ManagerToolkit.Map<TeamDeviceListResponseEntity>(e.Payload);
                // Listeners get the response before the stored team list is replaced, so a
                // GetDevicesAsync call made from the handler may still return the old list.
                DeviceListMessageReceived?.Invoke(null, entity);
                // Queued behind other row writes. The team id is read when the queued work runs,
                // not when the message arrived. A failed response or a missing current team leaves
                // the stored list as it was.
                RunSerial(async () =>
                {
                    if(entity.IsSuccess)
                    {
                        if (_appContextManager.CurrentTeam != null)
                        {
                            int teamId = _appContextManager.CurrentTeam.TeamId;
                            await SaveTeamDevicesAsync(teamId, entity.Devices);
                        }
                    }
                });
            }

            if(e.Topic.EndsWith(Core.ToolkitBase.Constants.CmdTopics.HubTeamDeviceAddPath))
            {
                var entity = ManagerToolkit.Map<TeamDeviceAddResponseEntity>(e.Payload);
                DeviceAddMessageReceived?.Invoke(null, entity);
            }

            if (e.Topic.EndsWith(Core.ToolkitBase.Constants.CmdTopics.HubTeamDeviceRemovePath))
            {
                var entity = ManagerToolkit.Map<TeamDeviceRemoveResponseEntity>(e.Payload);
                DeviceRemoveMessageReceived?.Invoke(null, entity);
            }
        }

        /// <summary>
        /// Sends the mapped request with the session id. The device list comes back later as a hub
        /// message, handled by OnHubMessageReceivedHandler, not as a result of this call.
        /// </summary>
        public async Task GetDevicesFromHubAsync(TeamDeviceListRequestEntity entity)
        {
            var teamDeviceListRequest = ManagerToolkit.Map<Core.ToolkitBase.Data.Payload.Json.TX.TeamDeviceListRequest>(entity);
            await _deviceHubService.GetDevicesAsync(ManagerToolkit.SessionId, teamDeviceListRequest);
        }

        /// <summary>
        /// The hub's reply arrives as a DeviceAddMessageReceived event.
        /// </summary>
        public async Task AddDevicesToTeamAsync(TeamDeviceAddRequestEntity entity)
        {
            var request = ManagerToolkit.Map<Core.ToolkitBase.Data.Payload.Json.TX.TeamDeviceAddRequest>(entity);
            await _deviceHubService.AddDevicesToTeamAsync(ManagerToolkit.SessionId, request);
        }

        /// <summary>
        /// The hub's reply arrives as a DeviceRemoveMessageReceived event.
        /// </summary>
        public async Task RemoveDevicesToTeamAsync(TeamDeviceRemoveRequestEntity entity)
        {
            var request = ManagerToolkit.Map<Core.ToolkitBase.Data.Payload.Json.TX.TeamDeviceRemoveRequest>(entity);
            await _deviceHubService.RemoveDevicesToTeamAsync(ManagerToolkit.SessionId, request);
        }

        /// <summary>
        /// Maps the pick request and sends it to the hub with the session id.
        /// </summary>
        public async Task BatPickAsync(TeamBatPickRequestEntity entity)
        {
            var request = ManagerToolkit.Map<TeamBatPick>(entity);
            await _deviceHubService.BatPickAsync(ManagerToolkit.SessionId, request);
        }

        /// <summary>
        /// Also reached from the app context's DevicePing event through the constructor.
        /// </summary>
        public async Task BatPingAsync(TeamBatPingRequestEntity entity)
        {
            var request = ManagerToolkit.Map<TeamBatPingRequest>(entity);
            await _deviceHubService.BatPingAsync(ManagerToolkit.SessionId, request);
        }

        public async Task UnsubscribeHubTopicsAsync()
        {
            await _deviceHubService.UnsubscribeHubTopicsAsync(ManagerToolkit.SessionId);
        }

        public event EventHandler<DeviceEntity> DeviceDataUpdated;
        public event EventHandler<LiveDisplayStatusSchema> LiveDisplayStatusReceived;
        public event EventHandler CellNodesInfoReceived;
        /// <summary>
        /// Works only in MQTT mode with a current device. Otherwise it does nothing. The renewal
        /// runs on a background task, so the method returns before the broker has the
        /// subscriptions.
        /// </summary>
        public void SubscribeDeviceTopics()
        {
            if (_appContextManager.CurrentConnection != TransportModes.MQTT)
            {
                return;
            }

            if(_appContextManager.CurrentDevice==null)
            {
                return;
            }

            Task.Run(async () =>
            {
                // Three topics: the DatTopic itself, everything under DatCacheTopic, and
                // everything under the session's hub prefix. OnDevicePayloadMessageReceived passes
                // on only the first two.
                var topics = new List<string> 
                { 
                    _appContextManager.CurrentDevice.DatTopic,
                    _appContextManager.CurrentDevice.DatCacheTopic + "#",
                    "Hub/D/" + _appContextManager.SessionId + "/#"
                };
                await _deviceMqttService.RenewDeviceSubscriptions(topics);
            });
        }

        /// <summary>
        /// Has the same MQTT and current-device guards as SubscribeDeviceTopics. It removes the two
        /// device topics but leaves the session hub wildcard subscribed.
        /// </summary>
        public void UnsubscribeDeviceTopics()
        {
            if (_appContextManager.CurrentConnection != TransportModes.MQTT)
            {
                return;
            }

            if (_appContextManager.CurrentDevice == null)
            {
                return;
            }

            Task.Run(async () =>
            {
                var topics = new List<string> { _appContextManager.CurrentDevice.DatTopic, _appContextManager.CurrentDevice.DatCacheTopic + "#" };
                await _deviceMqttService.UnregisterDeviceSubscriptionsAsync(topics);
            });
        }
        /// <summary>
        /// Narrows the device subscriptions to the DatTopic alone. It drops the device topics, then
        /// renews DatTopic, each on its own background task.
        /// </summary>
        public void SubscribeLicenseTopic()
        {
            UnsubscribeDeviceTopics();

            Task.Run(async () =>
            {
                var topics = new List<string> { _appContextManager.CurrentDevice.DatTopic };
                await _deviceMqttService.RenewDeviceSubscriptions(topics);
            });
        }

        /// <summary>
        /// A message goes on only if its topic equals the current DatTopic or starts with
        /// DatCacheTopic. This mirrors what SubscribeDeviceTopics asks for. With no current device
        /// every payload is dropped.
        /// </summary>
        private void OnDevicePayloadMessageReceived(object sender, Core.ToolkitBase.EventArgs.DeviceResponseArgs e)
        {
            var topic = e.Topic;
            if (_appContextManager.CurrentDevice != null)
            {
                if (topic == _appContextManager.CurrentDevice.DatTopic ||
                    topic.StartsWith(_appContextManager.CurrentDevice.DatCacheTopic))
                {
                    ProcessDeviceMessage(e);
                }
            }
        }

        private void ProcessDeviceMessage(Core.ToolkitBase.EventArgs.DeviceResponseArgs e)
        {
            // ProcessPayload decodes the payload into the shared DataCache and reports the update
            // status, timestamp and schema through the callback, which hands them to ProcessData.
            _mqttService.ProcessPayload(e.Payload, _appContextManager.DataCache, (msgUpdateStatus, timestamp, liveData) =>
            {
                ProcessData(msgUpdateStatus, liveData, timestamp);
            });
        }

        /// <summary>
        /// Shared by the MQTT path, which has a timestamp, and the UDP path, which has none. It
        /// runs on the caller's thread. Each branch either updates shared state inline or queues
        /// background work that reads the cache later.
        /// </summary>
        private void ProcessData(MsgUpdateStatus msgUpdateStatus, IDataSchema liveData, DateTime? timestamp)
        {
            // The transport has already filled this cache. The update methods below read their
            // values from it rather than from liveData.
            var x = _appContextManager.DataCache;

            // A missing current device maps to 0, which the next check treats as nothing to
            // update.
            var deviceId = _appContextManager.CurrentDevice?.DeviceId ?? 0;

            if (deviceId == 0)
            {
                // if state reaches here it means current team has no devices
                return;
            }

            switch (msgUpdateStatus)
            {
                case MsgUpdateStatus.StatusLiveDisplayInfo:
                    // Payloads that are not ILiveDisplayStatusSchema fall through without any
                    // update.
                    if (liveData is ILiveDisplayStatusSchema status)
                    {
                        // The raised and saved object is a fresh copy, separate from the incoming
                        // liveData.
                        var liveStatus = new LiveDisplayStatusSchema();
                        liveStatus.Copy(status);
                        liveStatus.HeartbeatRxTime = DateTime.UtcNow;
                        // A null timestamp, as on UDP, leaves CollectRxTime and the cache's
                        // DeviceTime unchanged.
                        if (timestamp != null)
                        {
                            liveStatus.CollectRxTime = timestamp.Value;
                            x.SystemStatus.DeviceTime = timestamp.Value;
                        }

                        _liveDisplayStatusSchema.Copy(liveStatus);
                        // Copy leaves the receive times out; the MQTT wake-up reads the heartbeat from the shared schema.
                        _liveDisplayStatusSchema.HeartbeatRxTime = liveStatus.HeartbeatRxTime;
                        x.SystemStatus.MqttIsActiveBroadcast = liveStatus.IsActiveBroadcast;
                        x.SystemStatus.MqttPollRxToken = liveStatus.MqttPollRxToken;
                        // Acknowledges before raising the event. The row update is queued after
                        // the event, so listeners see LiveDisplayStatusReceived before the
                        // DeviceDataUpdated for the same message.
                        _cmdSchedulerMQTT.Acknowledge();
                        LiveDisplayStatusReceived?.Invoke(this, liveStatus);

                        UpdateDeviceFromLiveDisplayStatus(deviceId, liveStatus);
                    }
                    break;
                // All five cell-node statuses share one save. CellNodesInfoReceived is passed in
                // so it is raised only after the nodes are stored.
                case MsgUpdateStatus.CellNodeBypassInfo:
                case MsgUpdateStatus.CellNodeStatusInfo:
                case MsgUpdateStatus.CellNodeParamInfo:
                case MsgUpdateStatus.CellNodeCommsInfo:
                case MsgUpdateStatus.CellsFullInfo:
                    SaveCellNodes(CellNodesInfoReceived);
                    break;
                case MsgUpdateStatus.StatusRapidInfo:
                    UpdateDeviceFromRapidInfo(deviceId, x);
                    break;
                case MsgUpdateStatus.StatusFastInfo:
                    UpdateDeviceFromFastInfo(deviceId, x);
                    break;
                // Remote setup and status are not stored in rows. GetDeviceAsync reads them
                // straight from the cache, so a refresh is enough here.
                case MsgUpdateStatus.ControlRemoteSetup:
                    UpdateDeviceFromRemote(deviceId, x);
                    break;
                case MsgUpdateStatus.ControlRemoteStatus:
                    UpdateDeviceFromRemote(deviceId, x);
                    break;
                case MsgUpdateStatus.ShuntSetup:
                    UpdateDeviceFromShuntSetup(deviceId, x);
                    break;
                case MsgUpdateStatus.StatusSlow:
                    UpdateDeviceFromStatusSlow(deviceId, x);
                    break;
                // The connection flag mirrors MqttDeviceRxOnline. When it turns false the cache
                // and the dependent rows are reset.
                case MsgUpdateStatus.DeviceLink:
                    x.DeviceConnected = x.SystemStatus.MqttDeviceRxOnline;
                    if (!x.DeviceConnected)
                    {
                        // clear all available data if device turns offline
                        Reset(x, deviceId);
                    }
                    break;
                case MsgUpdateStatus.UpdateUI:
                    // Acknowledges only when the timestamp changes. For example: from null, T1
                    // acknowledges and stores T1, a repeat T1 does nothing, and then T2
                    // acknowledges again.
                    if (prev_timestamp != timestamp)
                    {
                        prev_timestamp = timestamp;
                        _cmdSchedulerMQTT.Acknowledge();
                    }
                    // The refresh runs on every UpdateUI message, whatever the timestamp. It does
                    // not go through _rowGate, so it can read rows while a queued write is still
                    // running.
                    Task.Run(async () => { await InvokeDeviceUpdate(deviceId); });
                    break;
                case MsgUpdateStatus.CellGroupSetupInfo:
                    UpdateDeviceFromCellGroupSetup(deviceId, x);
                    break;
                case MsgUpdateStatus.CommsChSetupInfo:
                    UpdateDeviceFromCommsChSetup(deviceId, x);
                    break;
                case MsgUpdateStatus.ChargeSetupInfo:
                    UpdateControlChargeSetup(deviceId, x);
                    break;
                // Any other status is ignored.
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the entity and raises DeviceDataUpdated on a background task, outside _rowGate.
        /// </summary>
        private void UpdateDeviceFromRemote(int deviceId, IDataCache data)
        {
            Task.Run(async () =>
            {
                var device = await GetDeviceAsync(deviceId);
                DeviceDataUpdated?.Invoke(null, device);
            });
        }

        /// <summary>
        /// Clears the cache, deletes the cell-stats and shunt rows, and then runs the refresh
        /// methods against the emptied cache. The last three queue their own gated work and return
        /// at once, so this task ends before those writes do. Rapid info, status slow and shunt
        /// setup then save rows built from the reset cache values.
        /// </summary>
        private void Reset(IDataCache data, int deviceId)
        {
            Task.Run(async () =>
            {
                data.Reset();

                await _deviceRepository.ClearCellStatsAsync();
                await _deviceRepository.ClearShuntAsync();

                UpdateDeviceFromRemote(deviceId, data);

                UpdateDeviceFromStatusSlow(deviceId, data);

                UpdateDeviceFromRapidInfo(deviceId, data);

                UpdateDeviceFromShuntSetup(deviceId, data);
            });
        }

        /// <summary>
        /// Makes eleven repository reads one after another and maps each into its part of the
        /// entity. Remote and charge parts come from the live cache instead, so they reflect the
        /// latest message even with no stored row.
        /// </summary>
        public async Task<DeviceEntity> GetDeviceAsync(int deviceId)
        {
            var device = await _deviceRepository.GetDeviceAsync(deviceId);
            var cellStats = await _deviceRepository.GetCellStatsAsync(deviceId);
            var shunt = await _deviceRepository.GetShuntAsync(deviceId);
            var system = await _deviceRepository.GetSystemAsync(deviceId);
            var expansionSetup = await _deviceRepository.GetExpansionSetupAsync(deviceId);
            var expansionStatus = await _deviceRepository.GetExpansionStatusAsync(deviceId);
            var thermalSetup = await _deviceRepository.GetThermalSetupAsync(deviceId);
            var thermalStatus = await _deviceRepository.GetThermalStatusAsync(deviceId);
            var cellGroupSetup = await _deviceRepository.GetCellGroupSetupAsync(deviceId);
            var cellGroupStatus = await _deviceRepository.GetCellGroupStatusAsync(deviceId);
            var commsChSetup = await _deviceRepository.GetCommsChSetupAsync(deviceId);

            var entity = ManagerToolkit.Map<DeviceEntity>(device);
            entity.CellStats = ManagerToolkit.Map<DeviceCellStatsEntity>(cellStats);
            entity.Shunt = ManagerToolkit.Map<DeviceShuntEntity>(shunt);
            entity.System = ManagerToolkit.Map<DeviceSystemEntity>(system);
            entity.ExpansionSetup = ManagerToolkit.Map<DeviceExpansionSetupEntity>(expansionSetup);
            entity.ExpansionStatus = ManagerToolkit.Map<DeviceExpansionStatusEntity>(expansionStatus);
            entity.ControlThermalSetup = ManagerToolkit.Map<DeviceControlThermalSetupEntity>(thermalSetup);
            entity.ControlThermalStatus = ManagerToolkit.Map<DeviceControlThermalStatusEntity>(thermalStatus);
            entity.CellGroupSetup = ManagerToolkit.Map<DeviceCellGroupSetupEntity>(cellGroupSetup);
            entity.CellGroupStatus = ManagerToolkit.Map<DeviceCellGroupStatusEntity>(cellGroupStatus);
            entity.CommsChSetup = ManagerToolkit.Map<DeviceCommsChSetupEntity>(commsChSetup);

            entity.ControlRemoteSetup = _appContextManager.DataCache.ControlRemoteSetup;
            entity.ControlRemoteStatus = _appContextManager.DataCache.ControlRemoteStatus;

            entity.ControlChargeSetup = _appContextManager.DataCache.ControlChargeSetup;
            entity.ControlChargeStatus = _appContextManager.DataCache.ControlChargeStatus;


            // When a system row exists, its SerialNo replaces the serial number. Its SysName
            // replaces the name only when SysName is not null. Otherwise the name from the device
            // row stays.
            if (system != null)
            {
                entity.SerialNumber = (int)system.SerialNo;
                entity.Name = system.SysName ?? entity.Name;
            }

            return entity;
        }

        /// <summary>
        /// Makes two lookups: the team's link rows give the device ids, then the device rows for
        /// those ids are mapped to entities.
        /// </summary>
        public async Task<List<DeviceEntity>> GetDevicesAsync(int teamId)
        {
            var teamDevices = await _deviceRepository.GetTeamDevicesAsync(teamId);
            var deviceIds = teamDevices.Select(dto => dto.DeviceId).ToList();
            var devices = await _deviceRepository.GetDevicesAsync(deviceIds);
            return ManagerToolkit.Map<List<DeviceEntity>>(devices);
        }

        /// <summary>
        /// Clears the team's links first, so an empty device list leaves the team with no devices.
        /// Only devices whose Id has no stored row are inserted, and existing rows are not updated.
        /// All ids are then linked. For example, incoming {1,2,3} with {2} stored inserts 1 and 3
        /// and links all three.
        /// </summary>
        private async Task SaveTeamDevicesAsync(int teamId, List<DeviceEntity> devices)
        {
            await _deviceRepository.ClearTeamDevicesAsync(teamId);

            if (devices.Any())
            {
                var deviceIds = devices.Select(x => x.Id).ToList();
                var deviceDtos = await _deviceRepository.GetDevicesAsync(deviceIds);

                var newDevices = devices.Where(x => !deviceDtos.Any(y => y.Id == x.Id)).ToList();
                var newDeviceDtos = ManagerToolkit.Map<List<Garlelio.DataObjects.DeviceDto>>(newDevices);
                if (newDeviceDtos.Any())
                {
                    await _deviceRepository.SaveDevicesAsync(newDeviceDtos);
                }
                await _deviceRepository.SaveTeamDevicesAsync(teamId, deviceIds);
            }
        }

        /// <summary>
        /// Read-modify-write on three rows under _rowGate. A missing row is created with Id set to
        /// the device id. Only the listed fields are replaced, so values written by the other
        /// updates stay. After the saves, a rebuilt entity is raised.
        /// </summary>
        private void UpdateDeviceFromLiveDisplayStatus(int deviceId, LiveDisplayStatusSchema schema)
        {
            RunSerial(async () =>
            {
                var cellStat = await _deviceRepository.GetCellStatsAsync(deviceId) ?? new Garlelio.DataObjects.DeviceCellStatsDto { Id = deviceId };
                cellStat.MinCellVolt = schema.MinCellVolt;
                cellStat.MaxCellVolt = schema.MaxCellVolt;
                cellStat.AvgCellVolt = schema.AvgCellVolt;
                cellStat.MinCellTemp = schema.MinCellTemp;
                cellStat.MaxCellTemp = schema.MaxCellTemp;
                cellStat.AvgCellTemp = schema.AvgCellTemp;
                await _deviceRepository.SaveCellStatsAsync(cellStat);

                var shunt = await _deviceRepository.GetShuntAsync(deviceId) ?? new Garlelio.DataObjects.DeviceShuntDto { Id = deviceId };
                shunt.SoC = schema.Shunt_SocHiRes;
                shunt.Amp = schema.Shunt_Amp;
                shunt.PowerVA = schema.Shunt_PowerVA;
                shunt.Volt = schema.Shunt_Volt;
                await _deviceRepository.SaveShuntAsync(shunt);

                var system = await _deviceRepository.GetSystemAsync(deviceId) ?? new Garlelio.DataObjects.DeviceSystemDto { Id = deviceId };
                system.DeviceTime = schema.DeviceTime;
                system.OpState = schema.OpState;
                system.AuthMode = schema.AuthMode;
                await _deviceRepository.SaveSystemAsync(system);

                var entity = await GetDeviceAsync(deviceId);
                DeviceDataUpdated?.Invoke(null, entity);
            });
        }

        /// <summary>
        /// Unlike the other updates, it does not read the stored cell-stats row first. The saved
        /// row is whatever mapping LiveCellStats yields, with its Id set to the device, so it
        /// replaces the statistics written by the live-status path.
        /// </summary>
        private void UpdateDeviceFromRapidInfo(int deviceId, IDataCache data)
        {
            RunSerial(async () =>
            {
                if (data == null)
                {
                    return;
                }

                var cellStat = ManagerToolkit.Map<Garlelio.DataObjects.DeviceCellStatsDto>(data.LiveCellStats);
                cellStat.Id = deviceId;
                await _deviceRepository.SaveCellStatsAsync(cellStat);

                var entity = await GetDeviceAsync(deviceId);
                DeviceDataUpdated?.Invoke(null, entity);
            });
        }

        /// <summary>
        /// Awaits all four writes in order (system, expansion, thermal, shunt) within one hold of
        /// _rowGate. The entity raised at the end therefore reflects every write.
        /// </summary>
        private void UpdateDeviceFromFastInfo(int deviceId, IDataCache data)
        {
            RunSerial(async () =>
            {
                if (data == null)
                {
                    return;
                }

                await UpdateDeviceSystem(deviceId, data);

                await UpdateDeviceExpansion(deviceId, data);

                await UpdateDeviceThermal(deviceId, data);

                await UpdateDeviceShunt(deviceId, data);

                await InvokeDeviceUpdate(deviceId);
            });
        }

        /// <summary>
        /// Does nothing when the device row is missing. It merges the setup fields into the
        /// existing shunt row, keeping the status fields from UpdateDeviceShunt. It raises no
        /// event, so the change shows up in the next DeviceDataUpdated.
        /// </summary>
        private void UpdateDeviceFromShuntSetup(int deviceId, IDataCache data)
        {
            RunSerial(async () =>
            {
                if (data == null)
                {
                    return;
                }

                var device = await _deviceRepository.GetDeviceAsync(deviceId);
                if (device == null)
                {
                    return;
                }

                var shunt = await _deviceRepository.GetShuntAsync(deviceId) ?? new Garlelio.DataObjects.DeviceShuntDto { Id = deviceId };
                var shuntSetup = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceShuntSetupDto>(data.ShuntSetup);
                shunt.Map(shuntSetup);
                await _deviceRepository.SaveShuntAsync(shunt);

            });
        }

        /// <summary>
        /// Same sequence as the fast-info update, reading the same cache sections.
        /// </summary>
        private void UpdateDeviceFromStatusSlow(int deviceId, IDataCache data)
        {
            RunSerial(async () =>
            {
                if (data == null)
                {
                    return;
                }

                await UpdateDeviceSystem(deviceId, data);

                await UpdateDeviceExpansion(deviceId, data);

                await UpdateDeviceThermal(deviceId, data);

                await UpdateDeviceShunt(deviceId, data);

                await InvokeDeviceUpdate(deviceId);
            });
        }

        /// <summary>
        /// Uses _semaphore rather than _rowGate, so node writes can run alongside row writes. If
        /// the stored and cached node counts differ, all stored nodes are deleted and every node is
        /// saved with Id 0. With equal counts, each node takes the Id of the stored node with the
        /// same NodeID, or 0 if none matches. For example, 4 stored against 5 cached clears all 4
        /// rows and saves 5.
        /// </summary>
        private void SaveCellNodes(EventHandler handler = null)
        {
            Task.Run(async () =>
            {
                if (_appContextManager.CurrentDevice != null)
                {
                    var deviceId = _appContextManager.CurrentDevice.DeviceId;

                    await _semaphore.WaitAsync();

                    var newNodeDtos = new List<Garlelio.DataObjects.DeviceCellNodeItemDto>();
                    var currentNodeDtos = await _deviceRepository.GetAllCellNodesAsync(deviceId);

                    // Takes a copy so the loop works on a fixed list even if the transport changes
                    // the cache's node list meanwhile.
                    var cellNodes = new List<CellNodeItem>(_appContextManager.DataCache.CellNodes);
                    if (currentNodeDtos.Count != cellNodes.Count)
                    {
                        await _deviceRepository.ClearCellNodesAsync(deviceId);
                        currentNodeDtos.Clear();
                    }

                    foreach (var node in cellNodes)
                    {
                        var nodeDto = currentNodeDtos.FirstOrDefault(x => x.NodeID == node.NodeID);
                        var newNodeDto = ManagerToolkit.Map<Garlelio.DataObjects.DeviceCellNodeItemDto>(node);
                        newNodeDto.Id = nodeDto?.Id ?? 0;
                        newNodeDto.DeviceId = deviceId;
                        newNodeDtos.Add(newNodeDto);
                    }

                    await _deviceRepository.SaveCellNodesAsync(newNodeDtos);

                    // The handler runs with null sender and args while the semaphore is still
                    // held.
                    handler?.Invoke(null, null);
                    _semaphore.Release();
                }
            });

        }

        /// <summary>
        /// Reads the stored nodes, not the cache, so it returns what the last SaveCellNodes wrote.
        /// </summary>
        public async Task<List<CellNodeItem>> GetCellNodesAsync(int deviceId)
        {
            var nodeDtos = await _deviceRepository.GetAllCellNodesAsync(deviceId);
            var poco = ManagerToolkit.Map<List<CellNodeItem>>(nodeDtos);
            return poco;
        }

        /// <summary>
        /// Sends four separate requests. Their answers come back as device messages through
        /// ProcessData, not as a result here. The method does nothing when there is no current
        /// device.
        /// </summary>
        public async Task FetchAsync()
        {
            if (_appContextManager.CurrentDevice != null)
            {
                var device = _appContextManager.CurrentDevice;

                // CmdRequestTypes are record ids, not flags, so each record is asked for on its own.
                _senderProxy.RequestInfo(CmdRequestTypes.StatusFastInfo);
                _senderProxy.RequestInfo(CmdRequestTypes.StatusRapidInfo);
                _senderProxy.RequestInfo(CmdRequestTypes.StatusSlowInfo);
                _senderProxy.RequestInfo(CmdRequestTypes.CellsStatusInfo);
            }
        }

        /// <summary>
        /// Unlike the other row writes, this one is awaited, so the caller sees completion and any
        /// exception. A null mapping result skips the save.
        /// </summary>
        public async Task SaveDevice(DeviceEntity device)
        {
            var deviceDto = ManagerToolkit.Map<Garlelio.DataObjects.DeviceDto>(device);

            if (deviceDto != null)
            {
                await RunSerial(() => _deviceRepository.SaveDeviceAsync(deviceDto));
            }
        }

        /// <summary>
        /// Removes all three handlers first, so repeated mode changes never attach a handler twice.
        /// Removing a handler that is not attached does nothing. Wifi wires only the UDP feed, MQTT
        /// wires the hub and device feeds, and any other mode leaves none attached.
        /// </summary>
        private void ConnectionModified(TransportModes mode)
        {
            _netUdpService.MessageReceived -= MessageReceived;
            _deviceHubService.HubMessageReceived -= OnHubMessageReceivedHandler;
            _deviceMqttService.PayloadMessageReceived -= OnDevicePayloadMessageReceived;

            switch (mode)
            {
                case TransportModes.Wifi:
                    _netUdpService.MessageReceived += MessageReceived;
                    break;

                case TransportModes.MQTT:
                    _deviceHubService.HubMessageReceived += OnHubMessageReceivedHandler;
                    _deviceMqttService.PayloadMessageReceived += OnDevicePayloadMessageReceived;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// UDP carries no timestamp, so ProcessData gets null.
        /// </summary>
        private void MessageReceived(MsgUpdateStatus status, IDataSchema livedata)
        {
            ProcessData(status, livedata, null);
        }

        /// <summary>
        /// Merges the cached cell-group setup into the stored row, or into a new row keyed by the
        /// device id, then saves it and raises a rebuilt entity.
        /// </summary>
        private void UpdateDeviceFromCellGroupSetup(int deviceId, IDataCache data)
        {
            RunSerial(async () =>
            {
                if (data == null)
                {
                    return;
                }

                var cellGroupSetup = await _deviceRepository.GetCellGroupSetupAsync(deviceId) ?? new Garlelio.DataObjects.DeviceCellGroupSetupDto { Id = deviceId };
                var cellGroupSetupDto = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceCellGroupSetupDto>(data.CellGroupSetup);
                cellGroupSetup.Map(cellGroupSetupDto);
                await _deviceRepository.SaveCellGroupSetupAsync(cellGroupSetup);
                var entity = await GetDeviceAsync(deviceId);
                DeviceDataUpdated?.Invoke(null, entity);
            });
        }

        /// <summary>
        /// Follows the same merge, save and raise steps for the comms channel setup.
        /// </summary>
        private void UpdateDeviceFromCommsChSetup(int deviceId, IDataCache data)
        {
            RunSerial(async () =>
            {
                if (data == null)
                {
                    return;
                }

                var commsChSetup = await _deviceRepository.GetCommsChSetupAsync(deviceId) ?? new Garlelio.DataObjects.DeviceCommsChSetupDto { Id = deviceId };
                var commsChSetupDto = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceCommsChSetupDto>(data.CommsChSetup);
                commsChSetup.Map(commsChSetupDto);
                await _deviceRepository.SaveCommsChSetupAsync(commsChSetup);
                var entity = await GetDeviceAsync(deviceId);
                DeviceDataUpdated?.Invoke(null, entity);
            });
        }

        /// <summary>
        /// The setup and status from the cache are both merged into one system row, which is
        /// created when missing. The callers already hold _rowGate.
        /// </summary>
        private async Task UpdateDeviceSystem(int deviceId, IDataCache data)
        {
            // update system and status
            if (data == null)
            {
                return;
            }

            var system = await _deviceRepository.GetSystemAsync(deviceId) ?? new Garlelio.DataObjects.DeviceSystemDto { Id = deviceId };

            var systemSetup = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceSystemSetupDto>(data.SystemSetup);
            system.Map(systemSetup);

            var systemStatus = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceSystemStatusDto>(data.SystemStatus);
            system.Map(systemStatus);

            await _deviceRepository.SaveSystemAsync(system);
        }

        /// <summary>
        /// Handles two rows, setup then status, each read, merged and saved on its own.
        /// </summary>
        private async Task UpdateDeviceExpansion(int deviceId, IDataCache data)
        {
            // update expansion setup and status
            if (data == null)
            {
                return;
            }

            var expansionSetup = await _deviceRepository.GetExpansionSetupAsync(deviceId) ?? new Garlelio.DataObjects.DeviceExpansionSetupDto { Id = deviceId };

            var expansionSetupDto = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceExpansionSetup>(data.ExpansionSetup);
            expansionSetup.Map(expansionSetupDto);

            await _deviceRepository.SaveExpansionSetupAsync(expansionSetup);

            var expansionStatus = await _deviceRepository.GetExpansionStatusAsync(deviceId) ?? new Garlelio.DataObjects.DeviceExpansionStatusDto { Id = deviceId };
            var expansionStatusDto = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceExpansionStatus>(data.ExpansionStatus);
            expansionStatus.Map(expansionStatusDto);

            await _deviceRepository.SaveExpansionStatusAsync(expansionStatus);
        }

        /// <summary>
        /// Same pattern as the expansion update, for the thermal setup and status rows.
        /// </summary>
        private async Task UpdateDeviceThermal(int deviceId, IDataCache data)
        {
            // update thermal setup and status
            if (data == null)
            {
                return;
            }

            var thermalSetup = await _deviceRepository.GetThermalSetupAsync(deviceId) ?? new Garlelio.DataObjects.DeviceControlThermalSetupDto { Id = deviceId };
            var thermalSetupDto = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceControlThermalSetupDto>(data.ControlThermalSetup);
            thermalSetup.Map(thermalSetupDto);
            await _deviceRepository.SaveThermalSetupAsync(thermalSetup);

            var thermalStatus = await _deviceRepository.GetThermalStatusAsync(deviceId) ?? new Garlelio.DataObjects.DeviceControlThermalStatusDto { Id = deviceId };
            var thermalStatusDto = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceControlThermalStatusDto>(data.ControlThermalStatus);
            thermalStatus.Map(thermalStatusDto);
            await _deviceRepository.SaveThermalStatusAsync(thermalStatus);
        }

        /// <summary>
        /// Merges only the status fields, so the setup fields saved by UpdateDeviceFromShuntSetup
        /// stay in the row.
        /// </summary>
        private async Task UpdateDeviceShunt(int deviceId, IDataCache data)
        {
            // update shunt status
            if (data == null)
            {
                return;
            }

            var shunt = await _deviceRepository.GetShuntAsync(deviceId) ?? new Garlelio.DataObjects.DeviceShuntDto { Id = deviceId };
            var shuntStatus = ManagerToolkit.Map<Garlelio.DataObjects.Interfaces.IDeviceShuntStatusDto>(data.ShuntStatus);
            shunt.Map(shuntStatus);
            await _deviceRepository.SaveShuntAsync(shunt);
        }

        /// <summary>
        /// Rebuilds the entity from the current rows and cache and raises it with a null sender.
        /// </summary>
        private async Task InvokeDeviceUpdate(int deviceId)
        {
            var entity = await GetDeviceAsync(deviceId);
            DeviceDataUpdated?.Invoke(null, entity);
        }
    }

}
