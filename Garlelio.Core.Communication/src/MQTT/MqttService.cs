using System;
using System.Buffers;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.Constants;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings.Types;
using MQTTnet;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;

namespace Garlelio.Core.Communication.MQTT
{
    /// <summary>
    /// The one MQTT connection of the app (hub and device topics). The broker comes from the
    /// toolkit settings' custom MQTT item (the one of the saved serial number, else the first),
    /// with MqttConfig as the default. Received messages go to ReceivePayloadHandle; a device's
    /// licence reply (BAT/&lt;SN&gt;/license) goes to MqttLicensing. While started it sends the
    /// sender proxy's commands to the current device's command topic.
    /// </summary>
    public class MqttService : IMqttService
    {
        private readonly IWatchMonToolkitSettings _settings;
        private readonly IMqttSetupTlsSource _tlsSource;
        private readonly IConnectionMsgHeader _stats;
        private readonly IDataCache _data;
        private readonly ISenderProxy _cmdTx;
        private readonly IMqttSetupManager _mqttSetupManager;
        private readonly IServiceProvider _services;
        private readonly ManagedMqttClient _client;
        private byte _lastPollRxToken;

        public MqttService(IWatchMonToolkitSettings settings,
            IMqttSetupTlsSource tlsSource,
            IConnectionMsgHeader stats,
            IDataCache data,
            ISenderProxy cmdTx,
            IMqttSetupManager mqttSetupManager,
            IServiceProvider services)
        {
            _settings = settings;
            _tlsSource = tlsSource;
            _stats = stats;
            _data = data;
            _cmdTx = cmdTx;
            _mqttSetupManager = mqttSetupManager;
            _services = services;

            Factory = new MqttClientFactory();
            var mqttClient = Factory.CreateMqttClient();
            mqttClient.ConnectedAsync += _ =>
            {
                if (IsMqttMode) _stats.ConnectOk();
                return Task.CompletedTask;
            };
            mqttClient.DisconnectedAsync += e =>
            {
                if (IsMqttMode) _stats.UpdateConnectError(e.Exception?.Message ?? e.Reason.ToString());
                return Task.CompletedTask;
            };
            _client = new ManagedMqttClient(mqttClient);
            _client.ApplicationMessageReceivedAsync += OnApplicationMessageReceived;
        }

        /// <summary>
        /// The link counters belong to the active transport; in Wi-Fi mode the hub connection
        /// leaves them to the UDP service.
        /// </summary>
        private bool IsMqttMode => _settings.TransportMode == TransportModes.MQTT || _settings.TransportMode == TransportModes.WebAccess;

        public IManagedMqttClient Client => _client;
        public MqttClientFactory Factory { get; }

        public event Action<MqttApplicationMessageReceivedEventArgs> ReceivePayloadHandle;

        public bool DeviceRxOnline
        {
            get => _data.SystemStatus.MqttDeviceRxOnline;
            set => _data.SystemStatus.MqttDeviceRxOnline = value;
        }

        public byte PollTxToken { get; private set; }

        public bool IsConnected => _client.IsConnected;

        /// <summary>
        /// Starts the managed client once (it then connects and reconnects by itself) and, in the
        /// MQTT modes, routes the sender proxy to MQTT. True once started: subscriptions and messages given to the
        /// client are kept until the connection is up.
        /// </summary>
        public async Task<bool> StartAsync()
        {
            try
            {
                if (!_client.IsStarted)
                {
                    if (IsMqttMode) _stats.Increment_Connecting();
                    await _client.StartAsync(BuildOptions());
                }

                if (IsMqttMode) cmdTx_Register();
            }
            catch (Exception ex)
            {
                if (IsMqttMode) _stats.UpdateConnectError(ex.Message);
            }

            return _client.IsStarted;
        }

        private MqttClientOptions BuildOptions()
        {
            var list = _settings.Mqtt.CustomList;
            IMqttCustomItem item = list.FirstOrDefault(x => x.SerialNo == _settings.SerialNo) ?? list.FirstOrDefault();

            string server = item?.Server ?? MqttConfig.DefaultHostName;
            int port = item?.TkPort ?? MqttConfig.Port;
            var secure = item?.TkSecureMethod ?? MqttConfig.MqttMethod;
            string user = item != null ? item.TkUser : MqttConfig.User;
            string password = item != null ? item.TkPassword : MqttConfig.Password;
            string clientId = item == null || item.TkAutoClientID || string.IsNullOrEmpty(item.TkClientID)
                ? Guid.NewGuid().ToString("N")
                : item.TkClientID;

            var builder = new MqttClientOptionsBuilder()
                .WithTcpServer(server, port)
                .WithClientId(clientId)
                .WithCleanSession(true);

            if (!string.IsNullOrEmpty(user))
                builder = builder.WithCredentials(user, password);

            if (secure == MqttSecureMethods.Secure)
                builder = builder.WithTlsOptions(_tlsSource.Build());

            return builder.Build();
        }

        public async Task DisconnectAsync()
        {
            await _client.StopAsync(doNotReconnect: false);
        }

        public async Task StopAsync()
        {
            cmdTx_Unregister();
            await _client.StopAsync(doNotReconnect: true);
        }

        /// <summary>
        /// Counts a connection attempt while the started client is not connected.
        /// </summary>
        public void Watchdog()
        {
            if (IsMqttMode && _client.IsStarted && !_client.IsConnected)
            {
                _stats.Increment_Connecting();
            }
        }

        public T DeserializeJsonPayload<T>(byte[] source)
        {
            return JsonSerializer.Deserialize<T>(source);
        }

        public void cmdTx_Register()
        {
            cmdTx_Unregister();
            _cmdTx.SenderPacket += PublishCmd;
        }

        public void cmdTx_Unregister()
        {
            _cmdTx.SenderPacket -= PublishCmd;
        }

        /// <summary>
        /// True when the device has echoed a different poll token since the last call.
        /// </summary>
        public bool HasPollRxTokenChanged()
        {
            byte token = _data.SystemStatus.MqttPollRxToken;
            bool changed = token != _lastPollRxToken;
            _lastPollRxToken = token;
            return changed;
        }

        /// <summary>
        /// Sends a sender-proxy frame to the current device's command topic in the MQTT command
        /// layout; its token byte becomes PollTxToken.
        /// </summary>
        public void PublishCmd(byte[] originalCmd)
        {
            byte[] cmdPayload = DeviceMqttService.PublishCmd(originalCmd);
            if (cmdPayload == null || string.IsNullOrEmpty(_mqttSetupManager.TopicCmd))
                return;

            PollTxToken = cmdPayload[7];
            _stats.Increment_TxCmd();
            _stats.Increment_TxTrafficLen(cmdPayload.Length);

            var message = new MqttApplicationMessageBuilder()
                .WithTopic(_mqttSetupManager.TopicCmd)
                .WithPayload(cmdPayload)
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtMostOnce)
                .WithRetainFlag(false)
                .Build();

            _ = _client.EnqueueAsync(message);
        }

        public void ProcessPayload(byte[] rxbytes, IDataCache data, Action<MsgUpdateStatus, DateTime, IDataSchema> action)
        {
            MqttRxFilter.ProcessPayload(rxbytes, data, action);
        }

        private Task OnApplicationMessageReceived(MqttApplicationMessageReceivedEventArgs args)
        {
            var topic = args.ApplicationMessage.Topic;
            if (IsMqttMode) _stats.Increment_RxTrafficLen((int)args.ApplicationMessage.Payload.Length);

            if (topic.StartsWith("BAT/") && topic.EndsWith("/license"))
            {
                (_services?.GetService(typeof(IMqttLicensing)) as IMqttLicensing)?.ProcessPayload(args.ApplicationMessage.Payload.ToArray());
            }

            ReceivePayloadHandle?.Invoke(args);
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            cmdTx_Unregister();
            _client.Dispose();
        }
    }
}
