// Stand-in for MQTTnet.Extensions.ManagedClient (absent for MQTTnet 5): a managed client over MQTTnet 5's IMqttClient that
// reconnects, keeps its subscriptions across reconnects and queues publishes while offline.
using System.Threading;
using MQTTnet.Packets;
using MQTTnet.Protocol;

namespace MQTTnet.Extensions.ManagedClient;

public class ManagedMqttApplicationMessage
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public MqttApplicationMessage ApplicationMessage { get; set; }
}

/// <summary>
/// Only the received-message event is declared, and callers can handle no other; the library's
/// managed client interface also raises connected, disconnected, connecting-failed and
/// message-processed events.
/// </summary>
public interface IManagedMqttClient : IDisposable
{
    /// <summary>Raised for every message the broker delivers to the underlying client.</summary>
    event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;

    bool IsConnected { get; }

    bool IsStarted { get; }

    /// <summary>
    /// Takes plain MqttClientOptions, whereas the library starts its managed client with
    /// ManagedMqttClientOptions, which carry the client options together with the reconnect delay
    /// and message storage.
    /// </summary>
    Task StartAsync(MqttClientOptions options);

    /// <summary>doNotReconnect: true stops the client (no more reconnects); false only drops the connection, which is then remade.</summary>
    Task StopAsync(bool doNotReconnect = true);

    Task SubscribeAsync(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel = MqttQualityOfServiceLevel.AtMostOnce);

    Task UnsubscribeAsync(string topic);

    Task UnsubscribeAsync(IEnumerable<string> topics);

    Task EnqueueAsync(MqttApplicationMessage applicationMessage);

    Task EnqueueAsync(ManagedMqttApplicationMessage applicationMessage);
}

/// <summary>
/// One loop owns the connection: it connects (and reconnects after AutoReconnectDelay), re-subscribes every kept
/// topic after each connect, sends pending (un)subscriptions, then the queued messages in order. Callers only
/// record their wish and wake the loop, so a subscription always reaches the broker before a message queued after it.
/// </summary>
public class ManagedMqttClient : IManagedMqttClient
{
    readonly IMqttClient client;
    readonly object sync = new();
    readonly Dictionary<string, MqttQualityOfServiceLevel> subscriptions = new();
    readonly HashSet<string> pendingSubscribe = new();
    readonly HashSet<string> pendingUnsubscribe = new();
    /// <summary>
    /// Pending messages are kept only in this in-memory queue, with no limit; the library can cap
    /// them and hand them to a storage set in its options.
    /// </summary>
    readonly Queue<ManagedMqttApplicationMessage> queue = new();
    readonly SemaphoreSlim wake = new(0);
    MqttClientOptions options;
    CancellationTokenSource loopCancel;
    Task loop;

    public ManagedMqttClient() : this(new MqttClientFactory().CreateMqttClient()) { }

    public ManagedMqttClient(IMqttClient client)
    {
        this.client = client;
        client.ApplicationMessageReceivedAsync += OnMessageAsync;
        client.DisconnectedAsync += _ => { Wake(); return Task.CompletedTask; };
    }

    public event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;

    /// <summary>
    /// Set on the client here; in the library the reconnect delay is part of
    /// ManagedMqttClientOptions.
    /// </summary>
    public TimeSpan AutoReconnectDelay { get; set; } = TimeSpan.FromSeconds(5);

    public IMqttClient InternalClient => client;

    public bool IsConnected => client.IsConnected;

    public bool IsStarted => loop != null;

    public int PendingApplicationMessagesCount { get { lock (sync) return queue.Count; } }

    public Task StartAsync(MqttClientOptions options)
    {
        ArgumentNullException.ThrowIfNull(options);
        if (loop != null) throw new InvalidOperationException("The managed client is already started.");
        this.options = options;
        loopCancel = new CancellationTokenSource();
        var token = loopCancel.Token;
        loop = Task.Run(() => MaintainConnectionAsync(token));
        return Task.CompletedTask;
    }

    /// <summary>
    /// In the library the argument is cleanDisconnect, which chooses whether stopping sends a clean
    /// disconnect. Here false only drops the connection without stopping, and the loop reconnects
    /// once woken or when its one-second wait ends.
    /// </summary>
    public async Task StopAsync(bool doNotReconnect = true)
    {
        if (!doNotReconnect)
        {
            if (client.IsConnected) await client.DisconnectAsync(new MqttClientDisconnectOptions());
            return;
        }
        var running = Interlocked.Exchange(ref loop, null);
        if (running == null) return;
        var cancel = loopCancel;
        cancel.Cancel();
        try { await running; } catch (OperationCanceledException) { }
        cancel.Dispose();
        if (client.IsConnected) await client.DisconnectAsync(new MqttClientDisconnectOptions());
    }

    public Task SubscribeAsync(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel = MqttQualityOfServiceLevel.AtMostOnce)
    {
        ArgumentNullException.ThrowIfNull(topic);
        lock (sync)
        {
            subscriptions[topic] = qualityOfServiceLevel;
            pendingUnsubscribe.Remove(topic);
            pendingSubscribe.Add(topic);
        }
        Wake();
        return Task.CompletedTask;
    }

    public Task UnsubscribeAsync(string topic) => UnsubscribeAsync(new[] { topic });

    public Task UnsubscribeAsync(IEnumerable<string> topics)
    {
        ArgumentNullException.ThrowIfNull(topics);
        lock (sync)
        {
            foreach (var topic in topics)
            {
                subscriptions.Remove(topic);
                pendingSubscribe.Remove(topic);
                pendingUnsubscribe.Add(topic);
            }
        }
        Wake();
        return Task.CompletedTask;
    }

    public Task EnqueueAsync(MqttApplicationMessage applicationMessage)
    {
        ArgumentNullException.ThrowIfNull(applicationMessage);
        return EnqueueAsync(new ManagedMqttApplicationMessage { ApplicationMessage = applicationMessage });
    }

    public Task EnqueueAsync(ManagedMqttApplicationMessage applicationMessage)
    {
        ArgumentNullException.ThrowIfNull(applicationMessage?.ApplicationMessage);
        lock (sync) queue.Enqueue(applicationMessage);
        Wake();
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        StopAsync().GetAwaiter().GetResult();
        client.Dispose();
        wake.Dispose();
    }

    void Wake() => wake.Release();

    async Task OnMessageAsync(MqttApplicationMessageReceivedEventArgs e)
    {
        if (ApplicationMessageReceivedAsync is { } handlers)
        {
            foreach (Func<MqttApplicationMessageReceivedEventArgs, Task> handler in handlers.GetInvocationList())
                await handler(e);
        }
    }

    async Task MaintainConnectionAsync(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                if (!client.IsConnected)
                {
                    // A failed connect is caught below and only delays the next try, and no event
                    // is raised; the library reports a failed connect through its
                    // connecting-failed event.
                    var result = await client.ConnectAsync(options, token);
                    // A broker that kept our session also kept its subscriptions; otherwise send them all again.
                    if (!result.IsSessionPresent)
                        lock (sync) pendingSubscribe.UnionWith(subscriptions.Keys);
                }
                await SendSubscriptionChangesAsync(token);
                await PublishQueuedAsync(token);
                await wake.WaitAsync(TimeSpan.FromSeconds(1), token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                break;
            }
            catch (Exception)
            {
                // Connection refused or lost mid-send: what was not confirmed stays pending for the next connect.
                try { await Task.Delay(AutoReconnectDelay, token); } catch (OperationCanceledException) { break; }
            }
        }
    }

    async Task SendSubscriptionChangesAsync(CancellationToken token)
    {
        List<string> unsubscribe;
        List<MqttTopicFilter> subscribe;
        lock (sync)
        {
            unsubscribe = pendingUnsubscribe.ToList();
            subscribe = pendingSubscribe.Select(t => new MqttTopicFilterBuilder().WithTopic(t)
                .WithQualityOfServiceLevel(subscriptions[t]).Build()).ToList();
        }
        if (unsubscribe.Count > 0)
        {
            var unsubscribeOptions = new MqttClientUnsubscribeOptions();
            unsubscribeOptions.TopicFilters.AddRange(unsubscribe);
            await client.UnsubscribeAsync(unsubscribeOptions, token);
            lock (sync) pendingUnsubscribe.ExceptWith(unsubscribe);
        }
        if (subscribe.Count > 0)
        {
            var subscribeOptions = new MqttClientSubscribeOptions();
            subscribeOptions.TopicFilters.AddRange(subscribe);
            await client.SubscribeAsync(subscribeOptions, token);
            lock (sync) pendingSubscribe.ExceptWith(subscribe.Select(f => f.Topic));
        }
    }

    async Task PublishQueuedAsync(CancellationToken token)
    {
        while (true)
        {
            ManagedMqttApplicationMessage next;
            lock (sync)
            {
                if (!queue.TryPeek(out next)) return;
            }
            await client.PublishAsync(next.ApplicationMessage, token);
            lock (sync)
            {
                if (queue.TryPeek(out var head) && ReferenceEquals(head, next)) queue.Dequeue();
            }
        }
    }
}
