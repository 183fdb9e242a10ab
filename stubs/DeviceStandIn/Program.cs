// Stand-in for the BMS device: plays the device's local Wi-Fi UDP protocol towards the app on this machine,
// and with --hub joins the hub's MQTT broker as a device does (Device.Hub.cs).
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn;

public static class Program
{
    public static async Task<int> Main(string[] args)
    {
        DeviceOptions options;
        try
        {
            options = DeviceOptions.Parse(args);
        }
        catch (Exception e) when (e is ArgumentException or FormatException or OverflowException)
        {
            Console.Error.WriteLine(e.Message);
            Console.Error.WriteLine(DeviceOptions.Usage);
            return 2;
        }

        using var cts = new CancellationTokenSource();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; cts.Cancel(); };
        using var device = new Device(options, Console.WriteLine);
        try
        {
            await device.RunAsync(cts.Token);
        }
        catch (OperationCanceledException)
        {
        }
        catch (SocketException e)
        {
            Console.Error.WriteLine($"cannot use {options.Bind}:{options.Port}: {e.Message}");
            return 1;
        }
        return 0;
    }
}

public class DeviceOptions
{
    public const string Usage =
        "usage: DeviceStandIn [--id SYSTEMID] [--name NAME] [--serial N] [--pin N] [--cells N]\n" +
        "                     [--bind ADDRESS] [--port PORT] [--app ADDRESS:PORT] [--interval MS] [--hub HOST:PORT]\n" +
        "defaults: --id 1001 --name \"Stand-in 1001\" --serial 2001001 --cells 8 --bind 127.0.0.1 --port 18547\n" +
        "          --app 127.0.0.1:18542 --interval 2000; with --pin the device asks the app for a technician PIN;\n" +
        "with --hub it also publishes its records on BAT/<serial>/dat of that MQTT broker and takes commands from BAT/<serial>/cmd.\n" +
        "A second device needs its own address (the app always sends to port 18547): --bind 127.0.0.2";

    public ushort SystemId { get; set; } = 1001;
    public string Name { get; set; }
    public uint Serial { get; set; }
    public int? Pin { get; set; }
    public int Cells { get; set; } = 8;
    public IPAddress Bind { get; set; } = IPAddress.Loopback;
    public int Port { get; set; } = 18547;
    public IPEndPoint App { get; set; } = new(IPAddress.Loopback, 18542);
    public int IntervalMs { get; set; } = 2000;
    public DnsEndPoint Hub { get; set; }

    public static DeviceOptions Parse(string[] args)
    {
        var o = new DeviceOptions();
        for (var i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{args[i]} needs a value");
            switch (args[i])
            {
                case "--id": o.SystemId = ushort.Parse(Next()); break;
                case "--name": o.Name = Next(); break;
                case "--serial": o.Serial = uint.Parse(Next()); break;
                case "--pin": o.Pin = int.Parse(Next()); break;
                case "--cells": o.Cells = int.Parse(Next()); break;
                case "--bind": o.Bind = IPAddress.Parse(Next()); break;
                case "--port": o.Port = int.Parse(Next()); break;
                case "--app": o.App = IPEndPoint.Parse(Next()); break;
                case "--interval": o.IntervalMs = int.Parse(Next()); break;
                case "--hub":
                    var hub = Next();
                    var colon = hub.LastIndexOf(':');
                    o.Hub = colon > 0 ? new DnsEndPoint(hub[..colon], int.Parse(hub[(colon + 1)..])) : throw new ArgumentException("--hub takes HOST:PORT");
                    break;
                default: throw new ArgumentException($"unknown option {args[i]}");
            }
        }
        if (o.SystemId == 0) throw new ArgumentException("--id must not be 0");
        if (o.Cells < 1 || o.Cells > 250) throw new ArgumentException("--cells must be 1..250");
        o.Name ??= $"Stand-in {o.SystemId}";
        if (o.Serial == 0) o.Serial = 2000000u + o.SystemId;
        return o;
    }
}

/// <summary>
/// The device: its setup records (kept in their read layouts), a simulated battery, the UDP socket.
/// </summary>
public sealed partial class Device : IDisposable
{
    // device -> app record types (read layouts) and their lengths
    const ushort Disco = 0x5732, SystemSetup = 0x4A36, LiveDisplay = 0x3233, Rapid = 0x3E32, Fast = 0x3F33,
        CellStatus = 0x4132, CellBypass = 0x3D32, CellParam = 0x4233, CellFull = 0x4232,
        CellGroup = 0x4B36, Shunt = 0x4C34, Expansion = 0x4D34, CommsCh = 0x5335, TimeSync = 0x5A32,
        Critical = 0x4F33, Charge = 0x5034, Discharge = 0x5158, Thermal = 0x5233, Remote = 0x4E33,
        SchedulerA = 0x5931, SchedulerB = 0x5932, StripCycle = 0x5A31, SocLimit = 0x5B31,
        MqttPwd = 0x5530, MqttGeneral = 0x5531, MqttId = 0x5532, MqttTopic = 0x5533, MqttCloudKey = 0x5534, MqttTiming = 0x5535,
        TelemPwd = 0x5537, TelemGeneral = 0x5538, TelemId = 0x5539, Comms = 0x6132, RemoteStatus = 0x4932;

    // app -> device commands
    const ushort FetchInfo = 0x2A41, SystemTimeSync = 0x2A42, ModifySocCapacity = 0x2A44, ModifyAuthMode = 0x2A45,
        CellGroupMode = 0x2A46, StartActiveBroadcast = 0x2A66, ModifyWizardRecentTime = 0x2A4D;
    const ushort LifetimeB = 0x5634; // lifetime metrics B: [24-27] when the setup wizard last completed

    static readonly Dictionary<ushort, (string Name, int Length)> Setups = new()
    {
        [SystemSetup] = ("system setup", 82), [CellGroup] = ("cell group setup", 54), [Shunt] = ("shunt setup", 68),
        [Expansion] = ("expansion setup", 33), [CommsCh] = ("comms channel setup", 28), [TimeSync] = ("time sync setup", 96),
        [Critical] = ("critical setup", 75), [Charge] = ("charge setup", 72), [Discharge] = ("discharge setup", 49),
        [Thermal] = ("thermal setup", 40), [Remote] = ("remote setup", 66), [SchedulerA] = ("scheduler A setup", 104),
        [SchedulerB] = ("scheduler B setup", 82), [StripCycle] = ("strip cycle setup", 28), [SocLimit] = ("SoC limit setup", 34),
        [MqttPwd] = ("MQTT password", 10), [MqttGeneral] = ("MQTT general", 46), [MqttId] = ("MQTT identity", 72),
        [MqttTopic] = ("MQTT topics", 88), [MqttCloudKey] = ("MQTT cloud key", 28), [MqttTiming] = ("MQTT timing", 46),
        [TelemPwd] = ("telemetry password", 12), [TelemGeneral] = ("telemetry general", 68), [TelemId] = ("telemetry identity", 72),
    };

    /// <summary>
    /// Save command type -> the record it changes and where each saved field lands in the read layout:
    /// "s>d" copies byte s to d, "s>d:n" copies n bytes, "s.k>d" stores bit k of byte s as a 0/1 byte at d.
    /// Shorter variants of a save share its offsets; fields past their data end are skipped.
    /// </summary>
    static readonly Dictionary<ushort, (ushort Record, string Map)> Saves = new()
    {
        [0x6A33] = (SystemSetup, "8>8 10>10:2 12>12:2 14>14:8 22>22:20 42>42:20 62>62 69>63 63.0>77 64>78:4 68.0>74 68.1>75 68.2>76"),
        [0x6B33] = (CellGroup, CellGroupMap), [0x6B32] = (CellGroup, CellGroupMap), [0x6B31] = (CellGroup, CellGroupMap),
        [0x6C33] = (Shunt, ShuntMap), [0x6C32] = (Shunt, ShuntMap), [0x6C31] = (Shunt, ShuntMap),
        [0x6D32] = (Expansion, "8>8:25"),
        [0x7332] = (CommsCh, "8>8:18 26>26:2"), [0x7331] = (CommsCh, "8>8:18 26>26:2"),
        [0x7A32] = (TimeSync, "8>8:88"),
        [0x6F31] = (Critical, "8>74 9>8 10>50:4 14>54:4 18>58:4 22>62:4 26>9 27>10 28>66 29>67 30>13:2 32>15:2 34>11 35>12 " +
            "36>19 37>20 38>17 39>18 40>23:2 42>25:2 44>21 45>22 46>29 47>30 48>27 49>28 50>34:2 52>36:2 54>38:2 56>31 57>32 " +
            "58>33 59>41:2 61>46:2 63>40 64>45 65>43:2 67>48:2 69>68:2 71>70:2 73>72:2"),
        [0x7032] = (Charge, ChargeMap), [0x7031] = (Charge, ChargeMap),
        [0x7131] = (Discharge, "8>48 9>8 10>40:4 14>44:4 18>9 19>24:2 21>26:2 23>28:2 25>23 26>12 27>13 28>10 29>11 30>16 " +
            "31>17 32>14 33>15 34>19:2 36>21:2 38>18 39>31:2 41>33:2 43>35:2 45>30 46>38 47>39 48>37"),
        [0x7232] = (Thermal, ThermalMap), [0x7231] = (Thermal, ThermalMap),
        [0x6E32] = (Remote, RemoteMap), [0x6E31] = (Remote, RemoteMap),
        [0x7931] = (SchedulerA, "8>8:96"),
        [0x7932] = (SchedulerB, "8>8:74"),
        [0x7A31] = (StripCycle, "8>8 9>9 27>10 22>11:2 26>13 24>14:2 10>16:4 14>20:4 18>24:4"),
        [0x5D31] = (SocLimit, "8>8:26"),
        [0x7530] = (MqttPwd, "40>8:2"), [0x7531] = (MqttGeneral, "8>8:38"), [0x7532] = (MqttId, "8>8:64"),
        [0x7533] = (MqttTopic, "8>8:80"), [0x7534] = (MqttCloudKey, "8>8:20"), [0x7535] = (MqttTiming, "8>8:38"),
        [0x7537] = (TelemPwd, "40>8:2"), [0x7538] = (TelemGeneral, "8>8:60"), [0x7539] = (TelemId, "8>8:64"),
    };

    const string CellGroupMap = "8>8 9>9 10>10 11>11 12>27 13>28 14>29 15>25 16>26 17>33 18>12:2 20>14:2 22>16:2 24>18:2 " +
        "26>20:2 28>22 29>23 30>24 31>30 32>31:2 34>34:4 38>38:2 40>40:2 42>42:2 44>44 45>45:2 47>47:2 49>49:2 51>51:2 53>53";
    const string ShuntMap = "8>45 9>8 10>24:4 14>44 15>13:2 17>15:2 19>17 20>18 21>21 22>22 23>19 24>20 25>23 26>28:4 " +
        "30>32:4 34>36:4 38>40:4 42>9:2 44>11:2 46>54:2 48>56:2 50>58:2 52>46:4 56>50:4 60>60 61>61 62>62:2 64>64:2 66>66:2";
    const string ChargeMap = "8>54 9>8 10>46:4 14>50:4 18>9 19>30:2 21>32:2 23>34:2 25>29 26>18 27>19 28>16 29>17 30>22 " +
        "31>23 32>20 33>21 34>25:2 36>27:2 38>24 39>37:2 41>39:2 43>41:2 45>36 46>44 47>45 48>43 49>12:2 51>14:2 53>10 54>11 " +
        "55>55:4 59>59 60>60:2 62>62:2 64>64:2 66>66";
    const string ThermalMap = "8>35 9>8 10>13:4 14>17:4 18>11 19>9 20>12 21>10 22>21 23>27:4 27>31:4 31>25 32>22 33>26 " +
        "34>23 35>24 36>36 37>37 38>38 39>39";
    const string RemoteMap = "8>44 9>20:2 11>22:2 13>24:2 15>8:2 17>10:2 19>12:2 21>14:2 23>16:2 25>18:2 27>38:2 29>40:2 " +
        "31>42:2 33>26:2 35>28:2 37>30:2 39>32:2 41>34:2 43>36:2 45>45 46>46:20";

    readonly DeviceOptions _options;
    readonly Action<string> _log;
    readonly object _lock = new();
    readonly Dictionary<ushort, byte[]> _records = new();
    readonly Dictionary<int, double> _sessionAh = new();
    readonly DateTime _start = DateTime.Now;
    DateTime _last;
    double _soc = 62.5, _kWhCharge, _kWhDischarge;
    byte _authMode, _saveCount, _ticks, _seq;
    byte _pollMode = 1; // cell poller: 1 normal, 4 sync start (set by the app)
    readonly ushort _authToken = (ushort)Random.Shared.Next(1, ushort.MaxValue);
    double _clockOffset; // seconds the app's time sync moved the device clock
    uint _wizardTime;    // device time the app last noted a completed setup wizard (0: never)
    UdpClient _udp;

    public Device(DeviceOptions options, Action<string> log = null)
    {
        _options = options;
        _log = log ?? (_ => { });
        _last = _start;
        foreach (var (type, (_, length)) in Setups)
            _records[type] = NewFrame(type, length);
        InitRecords();
    }

    public ushort SystemId => U16(_records[SystemSetup], 10);
    public byte AuthMode { get { lock (_lock) return _authMode; } }
    public double StateOfCharge { get { lock (_lock) return _soc; } }
    public IPEndPoint LocalEndPoint => (IPEndPoint)_udp?.Client.LocalEndPoint;

    /// <summary>A copy of a setup record as the device would send it (read layout).</summary>
    public byte[] Record(ushort type)
    {
        lock (_lock)
        {
            var f = Stamp((byte[])_records[type].Clone());
            return type == Charge ? WithChecksum(f) : f;
        }
    }

    public async Task RunAsync(CancellationToken token)
    {
        _udp = new UdpClient(new IPEndPoint(_options.Bind, _options.Port));
        Log($"device {SystemId} \"{_options.Name}\" serial {_options.Serial} on {_options.Bind}:{_options.Port}, " +
            $"sending to {_options.App}{(_options.Pin != null ? ", PIN required" : "")}");
        var receive = ReceiveLoopAsync(token);
        try
        {
            while (!token.IsCancellationRequested)
            {
                await JoinHubAsync(token);
                var frames = Periodic();
                SendAll(frames);
                if (!Paused) Publish(frames);
                await Task.Delay(_options.IntervalMs, token);
            }
        }
        finally
        {
            _udp.Dispose();
            _hub?.Dispose();
            try { await receive; } catch (Exception) { }
        }
    }

    public void Dispose()
    {
        _udp?.Dispose();
        _hub?.Dispose();
    }

    #region receive

    async Task ReceiveLoopAsync(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            UdpReceiveResult result;
            try
            {
                result = await _udp.ReceiveAsync(token);
            }
            catch (SocketException)
            {
                continue;
            }
            foreach (var frame in SlipDecode(result.Buffer))
            {
                try
                {
                    Handle(frame, result.RemoteEndPoint);
                }
                catch (IndexOutOfRangeException)
                {
                    Log($"<- {result.RemoteEndPoint}: frame 0x{BitConverter.ToUInt16(frame, 1):X4} too short ({frame.Length} bytes)");
                }
            }
        }
    }

    /// <summary>App frames are SLIP-encoded: each ends with C0; DB DC stands for C0 and DB DD for DB.</summary>
    public static List<byte[]> SlipDecode(byte[] data)
    {
        var frames = new List<byte[]>();
        var current = new List<byte>();
        for (var i = 0; i < data.Length; i++)
        {
            var b = data[i];
            if (b == 0xC0)
            {
                if (current.Count > 0) frames.Add(current.ToArray());
                current.Clear();
            }
            else if (b == 0xDB && i + 1 < data.Length)
            {
                var next = data[++i];
                current.Add(next == 0xDC ? (byte)0xC0 : next == 0xDD ? (byte)0xDB : next);
            }
            else
            {
                current.Add(b);
            }
        }
        if (current.Count > 0) frames.Add(current.ToArray());
        return frames;
    }

    void Handle(byte[] frame, IPEndPoint from)
    {
        if (frame.Length < 9 || frame[0] is not ((byte)'$' or (byte)'#'))
        {
            Log($"<- {from}: ignored {frame.Length} bytes (not a '$' or '#' frame)");
            return;
        }
        var type = U16(frame, 1);
        var systemId = U16(frame, 4);
        if (systemId != SystemId)
            return; // for another device
        var sumOk = frame.Aggregate(0, (s, b) => s + b) % 256 == 0;
        var note = (frame[3] != frame.Length ? $" (length byte {frame[3]})" : "") + (sumOk ? "" : " (bad checksum)");

        List<byte[]> replies;
        lock (_lock)
        {
            switch (type)
            {
                case FetchInfo:
                    Log($"<- fetch request {frame[8]}{note}");
                    replies = Fetch(frame[8]);
                    if (replies.Count == 0) Log($"   no record for request {frame[8]}");
                    break;
                case ModifyAuthMode:
                    var key = BitConverter.ToInt32(frame, 8);
                    if (_options.Pin == null || key == _options.Pin)
                    {
                        _authMode = frame[12];
                        Log($"<- auth mode {frame[12]} with PIN accepted{note}");
                    }
                    else
                    {
                        Log($"<- auth mode {frame[12]} refused: wrong PIN {key}{note}");
                    }
                    replies = new() { DiscoFrame(), LiveFrame() };
                    break;
                case SystemTimeSync:
                    _clockOffset = BitConverter.ToUInt32(frame, 8) - (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
                    Log($"<- time sync to {new DateTime(1970, 1, 1).AddSeconds(BitConverter.ToUInt32(frame, 8)):yyyy-MM-dd HH:mm:ss}{note}");
                    replies = new() { Record(TimeSync) };
                    break;
                case ModifySocCapacity:
                    _soc = Math.Clamp((frame[8] - 10) / 2.0, 0, 100); // SoC byte = % * 2 + 10
                    Log($"<- state of charge set to {_soc} %{note}");
                    replies = new() { LiveFrame() };
                    break;
                case ModifyWizardRecentTime:
                    _wizardTime = DeviceTime;
                    Log($"<- wizard setup noted{note}");
                    replies = new() { LifetimeBFrame() };
                    break;
                case CellGroupMode:
                    _pollMode = frame[8];
                    Log($"<- cell poller mode {frame[8]}{note}");
                    replies = new() { FastFrame() };
                    break;
                case StartActiveBroadcast:
                    Log($"<- start active broadcast, {BitConverter.ToInt16(frame, 8)} s{note}");
                    _activeUntil = DateTime.UtcNow.AddSeconds(BitConverter.ToInt16(frame, 8));
                    if (frame[0] == '#') _pollToken = frame[7]; // the MQTT command's token, echoed in the live status
                    replies = new();
                    break;
                default:
                    if (!Saves.TryGetValue(type, out var save))
                    {
                        Log($"<- 0x{type:X4}, {frame.Length} bytes: not handled{note}");
                        return;
                    }
                    Apply(frame, save.Record, save.Map);
                    Log($"<- save 0x{type:X4}{note}: {Setups[save.Record].Name} applied{Describe(save.Record)}");
                    replies = new() { Record(save.Record) };
                    break;
            }
        }
        SendAll(replies);
        Publish(replies);
    }

    void Apply(byte[] frame, ushort record, string map)
    {
        var target = _records[record];
        var dataEnd = frame[0] == '#' ? frame.Length : frame.Length - 3; // over UDP the auth token and checksum follow the data
        foreach (var item in map.Split(' '))
        {
            var parts = item.Split('>', ':');
            if (parts[0].Contains('.'))
            {
                var sb = parts[0].Split('.');
                int src = int.Parse(sb[0]), bit = int.Parse(sb[1]);
                if (src < dataEnd) target[int.Parse(parts[1])] = (byte)((frame[src] >> bit) & 1);
            }
            else
            {
                int src = int.Parse(parts[0]), dst = int.Parse(parts[1]), n = parts.Length > 2 ? int.Parse(parts[2]) : 1;
                if (src + n <= dataEnd) Array.Copy(frame, src, target, dst, n);
            }
        }
        _saveCount++;
    }

    string Describe(ushort record)
    {
        var r = _records[record];
        return record switch
        {
            SystemSetup => $" (id {U16(r, 10)}, name \"{Text(r, 22, 20)}\", code \"{Text(r, 14, 8)}\", asset \"{Text(r, 42, 20)}\")",
            CellGroup => $" (cells {r[10]}..{r[11]}, nominal {U16(r, 12)} mV, low {U16(r, 14)} mV, high {U16(r, 16)} mV)",
            Shunt => $" (capacity {BitConverter.ToSingle(r, 24)} mAh, volt scale {U16(r, 9)})",
            CommsCh => $" (CAN bus mode {r[13]}, base address {BitConverter.ToUInt32(r, 18)}, Wi-Fi mode {r[11]})",
            Critical => $" (control mode {r[8]}, cell low {U16(r, 13)} mV, cell high {U16(r, 15)} mV)",
            Charge => $" (control mode {r[8]}, cell high {U16(r, 30)} mV)",
            Discharge => $" (control mode {r[8]}, cell low {U16(r, 24)} mV)",
            _ => "",
        };
    }

    List<byte[]> Fetch(byte request)
    {
        var setups = Setups.Keys.Select(Record);
        return request switch
        {
            0 or 1 or 13 => new() { DiscoFrame() },
            2 => new() { RapidFrame() },
            3 => new() { FastFrame() },
            6 => new() { RemoteStatusFrame() },
            8 => new() { CommsFrame() },
            11 or 78 => CellStatusFrames(),
            12 or 79 => CellFullFrames(),
            80 => CellBypassFrames(),
            86 => CellParamFrames(),
            21 => new() { Record(SystemSetup) },
            22 => new() { Record(CellGroup) },
            23 => new() { Record(Shunt) },
            24 => new() { Record(Expansion) },
            25 => new() { Record(CommsCh) },
            26 => new() { Record(TimeSync) },
            31 => new() { Record(Critical) },
            32 => new() { Record(Charge) },
            33 => new() { Record(Discharge) },
            34 => new() { Record(Thermal) },
            35 => new() { Record(Remote) },
            36 => new() { Record(SchedulerA) },
            37 => new() { Record(StripCycle) },
            38 => new() { Record(SchedulerB) },
            39 => new() { Record(SocLimit) },
            44 => new() { LifetimeBFrame() },
            58 => new() { Record(TelemPwd) },
            59 => new() { Record(TelemGeneral) },
            60 => new() { Record(TelemId) },
            67 => new() { Record(MqttPwd) },
            68 => new() { Record(MqttGeneral) },
            69 => new() { Record(MqttId) },
            70 => new() { Record(MqttTiming) },
            71 => new() { Record(MqttCloudKey) },
            81 => new[] { MqttPwd, MqttGeneral, MqttId, MqttTopic, MqttCloudKey, MqttTiming }.Select(Record).ToList(),
            61 => new() { LiveFrame() },
            76 => setups.ToList(),
            77 => new() { DiscoFrame(), LiveFrame(), RapidFrame(), FastFrame(), CommsFrame(), RemoteStatusFrame() },
            85 => new List<byte[]> { RapidFrame() }.Concat(CellStatusFrames()).Concat(CellBypassFrames()).ToList(),
            73 or 75 => setups.Concat(Periodic()).Concat(CellParamFrames()).ToList(),
            _ => new(),
        };
    }

    #endregion

    #region send

    List<byte[]> Periodic()
    {
        lock (_lock)
        {
            Step();
            var frames = new List<byte[]> { DiscoFrame(), Record(SystemSetup), LiveFrame(), RapidFrame(), FastFrame() };
            frames.AddRange(CellStatusFrames());
            frames.AddRange(CellBypassFrames());
            if (_ticks % 5 == 1)
            {
                frames.Add(CommsFrame());
                frames.Add(RemoteStatusFrame());
                frames.AddRange(CellParamFrames());
            }
            return frames;
        }
    }

    void SendAll(IEnumerable<byte[]> frames)
    {
        try
        {
            foreach (var frame in frames)
                _udp.Send(frame, frame.Length, _options.App);
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException)
        {
            Log($"send failed: {e.Message}");
        }
    }

    byte[] NewFrame(ushort type, int length)
    {
        var f = new byte[length];
        f[0] = (byte)':';
        Put16(f, 1, type);
        f[3] = (byte)length;
        return f;
    }

    /// <summary>Fills the header's SystemID and HubID from the system setup record.</summary>
    byte[] Stamp(byte[] f)
    {
        Array.Copy(_records[SystemSetup], 10, f, 4, 4);
        return f;
    }

    /// <summary>
    /// Records whose layout leaves the last byte free end with a checksum so the frame sums to 0;
    /// in the others the last byte is data.
    /// </summary>
    static byte[] WithChecksum(byte[] f)
    {
        f[^1] = (byte)(256 - f.Take(f.Length - 1).Aggregate(0, (s, b) => s + b) % 256);
        return f;
    }

    #endregion

    #region simulated battery

    double[] _mv = Array.Empty<double>(), _temp = Array.Empty<double>(), _bypassMa = Array.Empty<double>();
    double _amp, _shuntV;

    int FirstCell => Math.Max(1, (int)_records[CellGroup][10]);
    int CellCount => Math.Max(1, _records[CellGroup][11] - FirstCell + 1);
    double CapacityAh => Math.Max(1, BitConverter.ToSingle(_records[Shunt], 24) / 1000.0);
    double VoltScale => U16(_records[Shunt], 9) == 0 ? 100 : U16(_records[Shunt], 9);
    int BypassStartMv => U16(_records[CellGroup], 18) - 200;

    /// <summary>
    /// Every value here is made up from elapsed time rather than measured as a real battery monitor
    /// would measure it. Each cell's millivolts follow a 15-second-scale sine with a per-cell
    /// phase, plus 4 mV per cell index and a term that follows state of charge. The current is a
    /// ±12 A sine with a period of about 188 s. Bypass current rises 20 mA for each mV above the
    /// bypass start level, capped at the cell group's amp limit. State of charge integrates that
    /// current against the shunt capacity and is clamped to 5..100 %.
    /// </summary>
    void Step()
    {
        var now = DateTime.Now;
        var dt = (now - _last).TotalSeconds;
        _last = now;
        var t = (now - _start).TotalSeconds;
        _ticks++;
        var n = CellCount;
        _mv = new double[n];
        _temp = new double[n];
        _bypassMa = new double[n];
        for (var i = 0; i < n; i++)
        {
            _mv[i] = 3300 + 25 * Math.Sin(t / 15 + i * 0.8) + 4 * i + (_soc - 50) * 0.4;
            _temp[i] = 25 + 4 * Math.Sin(t / 40 + i * 0.5);
            _bypassMa[i] = Math.Clamp((_mv[i] - BypassStartMv) * 20, 0, U16(_records[CellGroup], 20));
            var id = FirstCell + i;
            _sessionAh[id] = _sessionAh.GetValueOrDefault(id) + _bypassMa[i] * dt / 3_600_000.0;
        }
        _amp = 12 * Math.Sin(t / 30);
        _shuntV = _mv.Sum() / 1000.0;
        _soc = Math.Clamp(_soc + _amp * dt / 3600.0 / CapacityAh * 100, 5, 100);
        var kWh = Math.Abs(_amp * _shuntV) * dt / 3_600_000.0;
        if (_amp > 0) _kWhCharge += kWh; else _kWhDischarge += kWh;
    }

    int MinIdx => Array.IndexOf(_mv, _mv.Min());
    int MaxIdx => Array.IndexOf(_mv, _mv.Max());
    int MinTIdx => Array.IndexOf(_temp, _temp.Min());
    int MaxTIdx => Array.IndexOf(_temp, _temp.Max());
    byte InBypass => (byte)_bypassMa.Count(a => a > 0);
    byte OpState => (byte)(_amp > 0.5 ? 4 : _amp < -0.5 ? 2 : 1); // charging, discharging, idle
    uint DeviceTime => (uint)((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds + _clockOffset); // local seconds

    byte[] LifetimeBFrame()
    {
        var f = Stamp(NewFrame(LifetimeB, 104));
        Put32(f, 24, _wizardTime);
        return f;
    }

    byte[] DiscoFrame()
    {
        var f = Stamp(NewFrame(Disco, 50));
        var s = _records[SystemSetup];
        Array.Copy(s, 14, f, 8, 8);   // system code
        Array.Copy(s, 66, f, 16, 4);  // firmware and hardware versions
        Put32(f, 20, DeviceTime);
        f[24] = OpState;
        f[25] = _authMode;
        f[26] = 1;                    // battery ok
        f[27] = 4; f[28] = 4;         // charge / discharge power rate normal
        Put16(f, 31, _mv.Min()); Put16(f, 33, _mv.Max()); Put16(f, 35, _mv.Average());
        f[37] = Cel(_temp.Average());
        f[38] = (byte)CellCount;
        f[39] = (byte)(FirstCell + MaxIdx);
        f[40] = 1;                    // cell poller normal
        f[41] = (byte)(_soc * 2 + 10);
        Put16(f, 42, _shuntV * VoltScale);
        PutF(f, 44, _amp * 1000);
        f[48] = (byte)(_amp > 0.5 ? 4 : _amp < -0.5 ? 1 : 2);
        f[49] = _ticks;
        return f;
    }

    byte[] LiveFrame()
    {
        var f = Stamp(NewFrame(LiveDisplay, 57));
        f[8] = OpState;
        f[9] = _authMode;
        f[10] = 0x01;                                           // battery ok
        f[11] = (byte)(0x01 | 0x04 | (InBypass > 0 ? 0x10 : 0)); // charge on, discharge on, cells in bypass
        Put16(f, 12, _mv.Min()); Put16(f, 14, _mv.Max()); Put16(f, 16, _mv.Average());
        f[18] = Cel(_temp.Min()); f[19] = Cel(_temp.Max()); f[20] = Cel(_temp.Average());
        f[21] = InBypass;
        Put16(f, 22, _shuntV * VoltScale);
        PutF(f, 24, _amp * 1000);
        PutF(f, 28, _amp * _shuntV);
        Put16(f, 32, (short)Math.Round(_soc * 100));
        PutF(f, 34, _soc / 100 * CapacityAh * _shuntV * 1000);
        PutF(f, 38, _kWhCharge);
        PutF(f, 42, _kWhDischarge);
        Put32(f, 47, DeviceTime);
        f[51] = _saveCount;
        f[53] = f[54] = f[55] = f[56] = _ticks;
        return f;
    }

    byte[] RapidFrame()
    {
        var f = Stamp(NewFrame(Rapid, 50));
        var first = FirstCell;
        Put16(f, 8, _mv.Min()); Put16(f, 10, _mv.Max());
        f[12] = (byte)(first + MinIdx); f[13] = (byte)(first + MaxIdx);
        f[14] = Cel(_temp.Min()); f[15] = Cel(_temp.Max());
        f[16] = (byte)(first + MinTIdx); f[17] = (byte)(first + MaxTIdx);
        Put16(f, 18, _bypassMa.Min()); Put16(f, 20, _bypassMa.Max());
        f[22] = (byte)(first + Array.IndexOf(_bypassMa, _bypassMa.Min()));
        f[23] = (byte)(first + Array.IndexOf(_bypassMa, _bypassMa.Max()));
        f[24] = Cel(_temp.Min() + 1); f[25] = Cel(_temp.Max() + _bypassMa.Max() / 100);
        f[26] = f[16]; f[27] = f[23];
        Put16(f, 28, _mv.Average());
        f[30] = Cel(_temp.Average());
        f[33] = InBypass;
        f[35] = f[36] = (byte)CellCount;
        Put16(f, 40, _shuntV * VoltScale);
        PutF(f, 42, _amp * 1000);
        PutF(f, 46, _amp * _shuntV);
        return f;
    }

    byte[] FastFrame()
    {
        var f = Stamp(NewFrame(Fast, 80));
        f[8] = _pollMode; // cell poller mode
        Put16(f, 13, _mv.Min()); Put16(f, 15, _mv.Max());
        f[17] = Cel(_temp.Min()); f[18] = Cel(_temp.Max());
        f[23] = OpState;
        f[24] = _authMode;
        Put16(f, 25, 1250 + 20 * Math.Sin(_ticks / 5.0)); // supply 12.5 V
        f[27] = Cel(22 + 2 * Math.Sin(_ticks / 20.0));  // ambient
        Put32(f, 28, DeviceTime);
        f[32] = (byte)(_soc * 2 + 10);
        f[33] = Cel(_temp.Average());
        PutF(f, 34, (100 - _soc) / 100 * CapacityAh * 1000);
        PutF(f, 38, _soc / 100 * CapacityAh * 1000);
        f[42] = 1;
        f[43] = (byte)(_amp > 0.5 ? 4 : _amp < -0.5 ? 1 : 2);
        PutF(f, 67, _sessionAh.Values.DefaultIfEmpty().Min());
        PutF(f, 71, _sessionAh.Values.DefaultIfEmpty().Max());
        return f;
    }

    byte[] CommsFrame()
    {
        var f = Stamp(NewFrame(Comms, 52));
        Put32(f, 8, DeviceTime);
        f[12] = OpState;
        f[13] = _authMode;
        Put16(f, 14, (double)_authToken);
        f[17] = 3;                    // Wi-Fi broadcast running
        f[18] = f[21] = f[23] = f[26] = f[27] = _ticks;
        f[28] = 1;
        f[29] = (byte)(_amp > 0.5 ? 4 : _amp < -0.5 ? 1 : 2);
        f[36] = 1;
        return f;
    }

    /// <summary>Remote charger/discharger status: targets from the remote setup, actuals following the battery.</summary>
    byte[] RemoteStatusFrame()
    {
        var f = Stamp(NewFrame(RemoteStatus, 62));
        var r = _records[Remote];
        f[8] = f[9] = f[10] = _ticks;
        for (var side = 0; side < 2; side++)
        {
            var o = side == 0 ? 11 : 37;
            var setup = side == 0 ? 8 : 26;             // normal volt/amp/VA in the remote setup
            var scale = side == 0 ? 20 : 38;            // their scale16 volt/amp/VA
            var amp = side == 0 ? Math.Max(0, _amp) : Math.Max(0, -_amp);
            f[o] = Cel(_temp.Average());
            Array.Copy(r, setup, f, o + 1, 6);
            Put16(f, o + 7, _shuntV * Math.Max((int)U16(r, scale), 1));
            Put16(f, o + 9, amp * Math.Max((int)U16(r, scale + 2), 1));
            Put16(f, o + 11, amp * _shuntV * Math.Max((int)U16(r, scale + 4), 1));
            Put32(f, o + 21, DeviceTime);
        }
        return f;
    }

    /// <summary>Cell node frames: [8] sequence, [9] count, [10] first node, [11] last node, then one block per node.</summary>
    List<byte[]> CellFrames(ushort type, int block, Action<byte[], int, int> fill)
    {
        var frames = new List<byte[]>();
        var perFrame = (255 - 12) / block;
        for (var start = 0; start < CellCount; start += perFrame)
        {
            var count = Math.Min(perFrame, CellCount - start);
            var f = Stamp(NewFrame(type, 12 + count * block));
            f[8] = _seq++;
            f[9] = (byte)count;
            f[10] = (byte)(FirstCell + start);
            f[11] = (byte)(FirstCell + start + count - 1);
            for (var k = 0; k < count; k++)
                fill(f, 12 + k * block, start + k);
            frames.Add(f);
        }
        return frames;
    }

    List<byte[]> CellStatusFrames() => CellFrames(CellStatus, 6, (f, o, i) =>
    {
        Put16(f, o, _mv[i] - 3); Put16(f, o + 2, _mv[i] + 3);
        f[o + 4] = Cel(_temp[i]); f[o + 5] = Cel(_temp[i] + _bypassMa[i] / 100);
    });

    List<byte[]> CellBypassFrames() => CellFrames(CellBypass, 10, (f, o, i) =>
    {
        Put16(f, o, _bypassMa[i]);
        Put32(f, o + 2, _bypassMa[i] > 0 ? DeviceTime - 60 : 0);
        PutF(f, o + 6, _sessionAh.GetValueOrDefault(FirstCell + i));
    });

    List<byte[]> CellParamFrames() => CellFrames(CellParam, 21, (f, o, i) => FillParam(f, o, i));

    void FillParam(byte[] f, int o, int i)
    {
        var g = _records[CellGroup];
        f[o] = g[24]; f[o + 1] = g[22];          // high cell temperature, bypass temperature limit
        Array.Copy(g, 14, f, o + 3, 4);          // low and high cell volt
        Array.Copy(g, 18, f, o + 7, 4);          // bypass volt level and amp limit
        Put16(f, o + 11, 0x0102); Put16(f, o + 13, 0x0201); Put16(f, o + 15, 1);
        Put32(f, o + 17, (uint)(_options.Serial * 100 + FirstCell + i));
    }

    List<byte[]> CellFullFrames()
    {
        var frames = new List<byte[]>();
        for (var i = 0; i < CellCount; i++)
        {
            var f = Stamp(NewFrame(CellFull, 52));
            var id = (byte)(FirstCell + i);
            f[8] = f[9] = id;
            Put16(f, 10, _mv[i] - 3); Put16(f, 12, _mv[i] + 3);
            f[14] = Cel(_temp[i]); f[15] = Cel(_temp[i] + _bypassMa[i] / 100);
            Put16(f, 16, _bypassMa[i]);
            f[20] = (byte)(_bypassMa[i] > 0 ? 7 : 3); // in bypass / ok
            var p = new byte[33];
            FillParam(p, 12, i);
            Array.Copy(p, 15, f, 22, 4);  // low / high cell volt
            Array.Copy(p, 19, f, 26, 4);  // bypass volt / amp limit
            f[30] = p[13]; f[31] = p[12]; // bypass temp limit, high cell temp
            Array.Copy(p, 23, f, 33, 10); // versions and serial
            Put32(f, 43, _bypassMa[i] > 0 ? DeviceTime - 60 : 0);
            PutF(f, 47, _sessionAh.GetValueOrDefault(id));
            frames.Add(f);
        }
        return frames;
    }

    #endregion

    #region setup defaults

    void InitRecords()
    {
        var s = _records[SystemSetup];
        s[8] = 1;
        Put16(s, 10, _options.SystemId);
        PutText(s, 14, 8, $"S{_options.SystemId}");
        PutText(s, 22, 20, _options.Name);
        if (_options.Pin != null) s[62] = 0x02;   // technician authorisation over Wi-Fi
        s[66] = 0; s[67] = 3;                     // firmware 3.0
        s[68] = 1; s[69] = 4;                     // hardware 4.1
        Put32(s, 70, _options.Serial);
        s[74] = 1;                                // show scheduler
        Put16(s, 12, 10001);                      // hub ID and quick session interval within the app's accepted ranges
        Put32(s, 78, 60);

        var g = _records[CellGroup];
        g[8] = 1; g[9] = 4; g[10] = 1; g[11] = (byte)_options.Cells;
        Put16(g, 12, 3200); Put16(g, 14, 2800); Put16(g, 16, 3650); Put16(g, 18, 3500); Put16(g, 20, 1000);
        g[22] = Cel(60); g[23] = Cel(0); g[24] = Cel(55);
        g[26] = (byte)_options.Cells; g[28] = 1; g[29] = (byte)_options.Cells; g[33] = 1;
        Put16(g, 38, 2900); g[44] = 30; Put16(g, 45, 10); Put16(g, 47, 20); Put16(g, 49, 60); g[53] = Cel(0);

        var sh = _records[Shunt];
        sh[8] = 1; Put16(sh, 9, 100); Put16(sh, 11, 100);
        sh[17] = 30; sh[18] = 190; sh[19] = 20; sh[20] = 200;
        PutF(sh, 24, 100_000); PutF(sh, 28, 0.01); PutF(sh, 32, 0.01); PutF(sh, 36, 1); PutF(sh, 40, 0.1);
        sh[45] = 1; PutF(sh, 46, 1); PutF(sh, 50, 1);

        var c = _records[CommsCh];
        c[8] = 1; c[10] = 1;

        var ts = _records[TimeSync];
        ts[8] = 1;
        PutText(ts, 16, 50, "UTC0");

        var cr = _records[Critical];
        cr[8] = 1; cr[9] = 1; cr[11] = cr[12] = 1;
        Put16(cr, 13, 2700); Put16(cr, 15, 3700); cr[19] = Cel(-10); cr[20] = Cel(65);
        Put16(cr, 23, 1000); Put16(cr, 25, 1600); cr[29] = Cel(-20); cr[30] = Cel(60);
        Put32(cr, 50, 10); Put32(cr, 54, 30); Put32(cr, 58, 600); Put32(cr, 62, 5); cr[74] = 1;

        var ch = _records[Charge];
        ch[8] = 1; ch[10] = ch[11] = 1; Put16(ch, 12, 500); Put16(ch, 14, 200);
        ch[18] = Cel(0); ch[19] = Cel(45); ch[22] = Cel(-5); ch[23] = Cel(50);
        Put16(ch, 25, 1500); Put16(ch, 27, 1450); ch[29] = 1;
        Put16(ch, 30, 3550); Put16(ch, 32, 3400); Put16(ch, 34, 3450);
        ch[44] = 210; ch[45] = 190; Put32(ch, 46, 60); Put32(ch, 50, 60); ch[54] = 1;
        Put16(ch, 60, 3350); Put16(ch, 62, 3450); Put16(ch, 64, 30); ch[66] = 190;

        var d = _records[Discharge];
        d[8] = 1; d[12] = Cel(-10); d[13] = Cel(55); d[16] = Cel(-20); d[17] = Cel(55);
        Put16(d, 19, 1100); Put16(d, 21, 1150); d[23] = 1;
        Put16(d, 24, 2900); Put16(d, 26, 3050); Put16(d, 28, 2950);
        d[38] = 30; d[39] = 40; Put32(d, 40, 60); Put32(d, 44, 60); d[48] = 1;

        var th = _records[Thermal];
        th[11] = Cel(5); th[12] = Cel(0); Put32(th, 13, 60); Put32(th, 17, 60);
        th[25] = Cel(40); th[26] = Cel(35); Put32(th, 27, 60); Put32(th, 31, 60);
        th[35] = 1; th[36] = Cel(-10); th[37] = Cel(-20); th[38] = Cel(55); th[39] = Cel(50);

        var r = _records[Remote];
        Put16(r, 8, 5680); Put16(r, 10, 10000); Put16(r, 14, 5500); Put16(r, 16, 2000);
        Put16(r, 20, 100); Put16(r, 22, 100); Put16(r, 24, 1);
        Put16(r, 26, 4800); Put16(r, 28, 10000); Put16(r, 32, 4900); Put16(r, 34, 2000);
        Put16(r, 38, 100); Put16(r, 40, 100); Put16(r, 42, 1); r[44] = 1;

        var mg = _records[MqttGeneral];
        mg[8] = 1; Put16(mg, 12, 1883); PutText(mg, 14, 32, "127.0.0.1");
        PutText(_records[MqttId], 8, 32, $"bat{_options.Serial}");
        PutText(_records[MqttTopic], 8, 20, $"BAT/{_options.Serial}");
        _records[MqttTiming][8] = 1;
        _records[TelemGeneral][8] = 1;
        _records[SchedulerB][81] = 1;
        _records[StripCycle][8] = 1;
        _records[SocLimit][8] = 1;
        _records[Expansion][8] = 1;
        for (var i = 21; i <= 26; i++) _records[Expansion][i] = 255; // inputs 1-6 unassigned
        Step();
    }

    #endregion

    #region encoding

    static ushort U16(byte[] b, int i) => BitConverter.ToUInt16(b, i);
    static void Put16(byte[] b, int i, double v) => BitConverter.TryWriteBytes(b.AsSpan(i), (ushort)Math.Clamp(Math.Round(v), 0, ushort.MaxValue));
    static void Put16(byte[] b, int i, short v) => BitConverter.TryWriteBytes(b.AsSpan(i), v);
    static void Put32(byte[] b, int i, uint v) => BitConverter.TryWriteBytes(b.AsSpan(i), v);
    static void PutF(byte[] b, int i, double v) => BitConverter.TryWriteBytes(b.AsSpan(i), (float)v);
    static byte Cel(double celsius) => (byte)Math.Clamp(Math.Round(celsius) + 40, 0, 255);
    static void PutText(byte[] b, int i, int n, string s) => Encoding.ASCII.GetBytes(s.Length > n ? s[..n] : s, 0, Math.Min(s.Length, n), b, i);
    static string Text(byte[] b, int i, int n) => Encoding.ASCII.GetString(b, i, n).Split('\0')[0].TrimEnd();

    void Log(string message) => _log($"{DateTime.Now:HH:mm:ss} [device {SystemId}] {message}");

    #endregion
}
