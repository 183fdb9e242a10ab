// Stand-in for the cloud hub: an MQTT broker on 127.0.0.1 whose responder answers Hub/C/<sid>/<path> requests on
// Hub/D/<sid>/<path> from an in-memory store (users, teams, team devices), and a licence server that always refuses.
using System.Buffers;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using MQTTnet;
using MQTTnet.Server;

namespace HubStandIn;

public class HubUser
{
    public string UserId, Email, Password;
    public bool Verified;
    public int Code;
    public DateTime CodeIssued;
    public readonly HashSet<string> Sessions = new();
}

public class HubDevice
{
    public int Id, SerialNo;
    public string Name, Code = "", CKey = "";
}

public class HubTeam
{
    public int Id;
    public string Name, Desc = "", Owner;
    public readonly Dictionary<string, string> Members = new();   // user id -> access
    public readonly List<int> Devices = new();                     // serial numbers
}

public class Hub
{
    public const string ClientId = "hub-stand-in";
    static readonly byte[] PasswordKey = Encoding.UTF8.GetBytes("PLACEHOLDER_AES_KEY_32_BYTES_000");
    static readonly string[] Roles = { "generic", "configview", "configedit" };
    static readonly TimeSpan CodeLifetime = TimeSpan.FromMinutes(15);

    readonly object sync = new();
    readonly Dictionary<string, HubUser> users = new();           // by user id
    readonly Dictionary<int, HubDevice> devices = new();          // by serial number
    readonly List<HubTeam> teams = new();
    HubTeam seedTeam;
    int nextTeamId = 1;
    MqttServer server;

    /// <summary>Receives a line for everything the hub does; null keeps it quiet.</summary>
    public Action<string> Log { get; set; }

    /// <summary>Raised with (user id, code) whenever a verification code is issued.</summary>
    public event Action<string, int> CodeIssued;

    public int Port { get; private set; }

    public async Task StartAsync(int port)
    {
        Port = port;
        var options = new MqttServerOptionsBuilder().WithDefaultEndpoint()
            .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback)
            .WithDefaultEndpointBoundIPV6Address(IPAddress.None)
            .WithDefaultEndpointPort(port).Build();
        server = new MqttServerFactory().CreateMqttServer(options);
        server.ValidatingConnectionAsync += _ => Task.CompletedTask;   // any credentials are accepted
        server.InterceptingPublishAsync += OnPublishAsync;
        // A known device is offline until it joins: the link state its will leaves, retained on BAT/<SN>/d/link.
        server.LoadingRetainedMessageAsync += e =>
        {
            lock (sync) e.LoadedRetainedMessages = devices.Keys.Select(OfflineLink).ToList();
            return Task.CompletedTask;
        };
        await server.StartAsync();
    }

    /// <summary>The device link frame with '0' (offline): ':', type 0x313F, check byte at 3, send time 0 at 4.</summary>
    static MqttApplicationMessage OfflineLink(int serialNo)
    {
        var frame = new byte[] { 0x3A, 0x3F, 0x31, 0, 0, 0, 0, 0, (byte)'0' };
        frame[3] = (byte)(256 - frame.Sum(b => b) % 256);
        return new MqttApplicationMessageBuilder().WithTopic($"BAT/{serialNo}/d/link").WithPayload(frame).WithRetainFlag().Build();
    }

    public async Task StopAsync()
    {
        if (server == null) return;
        await server.StopAsync();
        server.Dispose();
        server = null;
    }

    public HubUser AddUser(string email, string password, bool verified)
    {
        lock (sync)
        {
            var user = new HubUser { UserId = email.Trim().ToUpperInvariant(), Email = email.Trim(), Password = password, Verified = verified };
            users[user.UserId] = user;
            if (verified) JoinSeedTeam(user);
            return user;
        }
    }

    /// <summary>Adds a device to the hub and to the seed team (created on first use, owned by the first user).</summary>
    public void AddSeedDevice(int systemId, int serialNo, string name, string code = "")
    {
        lock (sync)
        {
            devices[serialNo] = new HubDevice { Id = systemId, SerialNo = serialNo, Name = name, Code = code ?? "" };
            if (seedTeam == null)
            {
                seedTeam = new HubTeam { Id = nextTeamId++, Name = "Seed Team", Owner = users.Keys.FirstOrDefault() ?? ClientId };
                teams.Add(seedTeam);
                foreach (var user in users.Values.Where(u => u.Verified)) JoinSeedTeam(user);
            }
            if (!seedTeam.Devices.Contains(serialNo)) seedTeam.Devices.Add(serialNo);
        }
    }

    /// <summary>Pushes usr/forcedout to every session the user logged in or made a request from; false when the user has none.</summary>
    public async Task<bool> ForceLogoutAsync(string userId)
    {
        HubUser user;
        string[] sessions;
        lock (sync)
        {
            if (!users.TryGetValue(userId.ToUpperInvariant(), out user) || user.Sessions.Count == 0) return false;
            sessions = user.Sessions.ToArray();
            user.Sessions.Clear();
        }
        foreach (var sid in sessions)
            await PublishAsync($"Hub/D/{sid}/usr/forcedout", new { Status = 200, Message = "Logged out by the hub", user.UserId, user.Email });
        return true;
    }

    void JoinSeedTeam(HubUser user)
    {
        if (seedTeam != null && !seedTeam.Members.ContainsKey(user.UserId))
            seedTeam.Members[user.UserId] = seedTeam.Owner == user.UserId ? "Owner" : "Member";
    }

    async Task OnPublishAsync(InterceptingPublishEventArgs args)
    {
        var topic = args.ApplicationMessage.Topic;
        var parts = topic.Split('/');
        if (args.ClientId == ClientId) return;
        // Licences are only ever issued by the hub: a client's own grant is dropped, never stored or retained.
        if (parts.Length == 3 && parts[0] == "BAT" && parts[2] == "license")
        {
            args.ProcessPublish = false;
            Log?.Invoke($"dropped licence publish on {topic} from {args.ClientId}");
            return;
        }
        if (parts.Length < 4 || parts[0] != "Hub" || parts[1] != "C") return;
        var sid = parts[2];
        var path = string.Join('/', parts.Skip(3));
        var payload = args.ApplicationMessage.Payload.ToArray();
        _ = Task.Run(async () =>
        {
            try
            {
                using var json = JsonDocument.Parse(payload.Length == 0 ? "{}"u8.ToArray() : payload);
                await HandleAsync(sid, path, json.RootElement);
            }
            catch (Exception e)
            {
                Log?.Invoke($"{path}: {e.Message}");
                await PublishAsync($"Hub/D/{sid}/{path}", new { Status = 400, Message = "Bad request" });
            }
        });
        await Task.CompletedTask;
    }

    async Task HandleAsync(string sid, string path, JsonElement rq)
    {
        object reply;
        switch (path)
        {
            case "team/bat/pick":
                Log?.Invoke($"pick: user {Str(rq, "UserID")} team {Int(rq, "TeamID")} serial {Int(rq, "SerialNo")}");
                return;
            case "team/bat/ping":
                return;
            case "lic/enq":
                var serial = Int(rq, "SerialNo");
                Log?.Invoke($"licence enquiry for {serial}: refused");
                await PublishAsync($"BAT/{serial}/license", new { SerialNo = serial, Level = 0 });
                return;
            default:
                lock (sync) reply = Answer(sid, path, rq);
                break;
        }
        Log?.Invoke($"{path} -> {JsonSerializer.Serialize(reply)}");
        await PublishAsync($"Hub/D/{sid}/{path}", reply);
    }

    object Answer(string sid, string path, JsonElement rq)
    {
        switch (path)
        {
            case "usr/regc": return Register(Str(rq, "Email"), Str(rq, "Password"));
            case "usr/regv": return Verify(Str(rq, "UserId"), Int(rq, "RCode"));
            case "usr/rsnd": return Resend(Str(rq, "UserId"));
            case "usr/auth": return Login(sid, Str(rq, "UserId"), Str(rq, "PwdE"));
            case "usr/fgt": return Forgot(Str(rq, "Email"), Str(rq, "SerialNo"));
            case "usr/bat/verify": return VerifyDevice(Int(rq, "SerialNo"), Int(rq, "SystemId"));
        }
        var user = FindUser(Str(rq, "UserId"));
        if (user == null || !user.Verified) return Status(401, "Unknown user");
        user.Sessions.Add(sid);   // a remembered user's new session (no login after a restart) can be pushed the forced logout
        if (path == "team/lst") return ListTeams(user, Str(rq, "Search"), Int(rq, "MaxItems"), Str(rq, "SortBy"));
        if (path == "team/add") return AddTeam(user, Str(rq, "TeamName"));
        var team = teams.FirstOrDefault(t => t.Id == Int(rq, "TeamId"));
        if (team == null) return Status(404, "Team not found");
        if (!team.Members.ContainsKey(user.UserId)) return Status(403, "Not a member of this team");
        switch (path)
        {
            case "team/edit": return EditTeam(team, user, rq);
            case "team/del":
                if (team.Owner != user.UserId) return Status(403, "Only the owner can delete a team");
                teams.Remove(team);
                if (team == seedTeam) seedTeam = null;
                return Status(200, "Deleted");
            case "team/bat/lst":
                return ListDevices(team, Str(rq, "Search"), Int(rq, "MaxItems"), Str(rq, "SortBy"), Int(rq, "Page"));
            case "team/bat/add":
                var add = Ints(rq, "Devices");
                if (add.Any(sn => !devices.ContainsKey(sn))) return Status(404, "Unknown device");
                team.Devices.AddRange(add.Where(sn => !team.Devices.Contains(sn)));
                return Status(200, "Added");
            case "team/bat/del":
                var del = Ints(rq, "Devices");
                var removed = team.Devices.RemoveAll(sn => del.Contains(sn) || del.Contains(devices.GetValueOrDefault(sn)?.Id ?? -1));
                return removed > 0 ? Status(200, "Removed") : Status(404, "Device not in team");
        }
        return Status(404, "Unknown request " + path);
    }

    object Register(string email, string password)
    {
        email = email?.Trim();
        if (string.IsNullOrEmpty(email) || !email.Contains('@')) return Status(400, "Invalid e-mail");
        if (FindUser(email) is { } existing)
            return existing.Verified ? Status(409, "E-mail already in use") : Status(402, "Registration pending verification");
        if (string.IsNullOrEmpty(password) || password.Length < 8) return Status(406, "Password does not meet the criteria");
        var user = AddUser(email, password, false);
        IssueCode(user);
        return new { Status = 200, Message = "Registered", user.UserId, user.Email };
    }

    object Verify(string userId, int code)
    {
        var user = FindUser(userId);
        if (user == null) return Status(404, "User not found");
        if (!user.Verified)
        {
            if (code != user.Code) return Status(400, "Invalid code");
            if (DateTime.UtcNow - user.CodeIssued > CodeLifetime) return Status(406, "Code expired");
            user.Verified = true;
            JoinSeedTeam(user);
        }
        return new { Status = 200, Message = "Verified", user.UserId };
    }

    object Resend(string userId)
    {
        var user = FindUser(userId);
        if (user == null) return Status(404, "User not found");
        if (user.Verified) return Status(409, "Already verified");
        IssueCode(user);
        return new { Status = 200, Message = "Code sent", user.UserId };
    }

    object Login(string sid, string userId, string pwdE)
    {
        var user = FindUser(userId);
        if (user == null) return Status(404, "User not found");
        if (DecryptPassword(pwdE) != user.Password) return Status(401, "Wrong password");
        if (!user.Verified) return Status(403, "Registration not verified");
        user.Sessions.Add(sid);
        return new { Status = 200, Message = "Logged in", user.UserId, user.Email, Roles };
    }

    object Forgot(string email, string serialNo)
    {
        if (string.IsNullOrWhiteSpace(email) || !int.TryParse(serialNo, out var serial)) return Status(400, "Bad request");
        var user = FindUser(email);
        if (user == null) return Status(404, "User not found");
        if (!teams.Any(t => t.Members.ContainsKey(user.UserId) && t.Devices.Contains(serial)))
            return Status(405, "No such serial number");
        Log?.Invoke($"password reset link for {user.Email} (serial {serial}) would be mailed");
        return Status(200, "Link sent");
    }

    object VerifyDevice(int serialNo, int systemId)
    {
        // The hub learns a device it has not seen, so a following team/bat/add finds it.
        if (serialNo > 0 && systemId > 0 && !devices.ContainsKey(serialNo))
            devices[serialNo] = new HubDevice { Id = systemId, SerialNo = serialNo, Name = $"BMS {serialNo}" };
        return Status(409, "Already registered");
    }

    object ListTeams(HubUser user, string search, int maxItems, string sortBy)
    {
        var mine = teams.Where(t => t.Members.ContainsKey(user.UserId) &&
            (string.IsNullOrEmpty(search) || t.Name.Contains(search, StringComparison.OrdinalIgnoreCase) ||
             t.Desc.Contains(search, StringComparison.OrdinalIgnoreCase)));
        var sorted = Sort(mine, sortBy, field => field switch { "id" => t => t.Id, "access" => t => t.Members[user.UserId], _ => t => t.Name });
        var list = sorted.Take(maxItems > 0 ? maxItems : int.MaxValue).Select(t =>
        {
            var socs = t.Devices.Where(devices.ContainsKey).Select(sn => new { SN = sn, Value = 0m }).ToList();
            return new { TeamName = t.Name, TeamId = t.Id, Access = t.Members[user.UserId], Desc = t.Desc,
                         Notif = Array.Empty<object>(), Max = socs.FirstOrDefault(), Min = socs.FirstOrDefault() };
        }).ToList();
        return new { Status = 200, Message = "OK", Teams = list };
    }

    object AddTeam(HubUser user, string name)
    {
        if (string.IsNullOrWhiteSpace(name)) return Status(400, "Team name required");
        var team = new HubTeam { Id = nextTeamId++, Name = name.Trim(), Owner = user.UserId };
        team.Members[user.UserId] = "Owner";
        teams.Add(team);
        return new { Status = 200, Message = "Added", TeamName = team.Name, TeamId = team.Id };
    }

    object EditTeam(HubTeam team, HubUser user, JsonElement rq)
    {
        if (team.Owner != user.UserId) return Status(403, "Only the owner can edit a team");
        if (Str(rq, "TeamName") is { Length: > 0 } name) team.Name = name;
        if (Str(rq, "AssignUser") is { Length: > 0 } assign)
        {
            if (FindUser(assign) is not { } member) return Status(404, "User not found");
            team.Members[member.UserId] = Str(rq, "Access") is { Length: > 0 } access ? access : "Member";
        }
        if (Str(rq, "Owner") is { Length: > 0 } owner)
        {
            if (FindUser(owner) is not { } newOwner) return Status(404, "User not found");
            team.Members[team.Owner] = "Member";
            team.Owner = newOwner.UserId;
            team.Members[newOwner.UserId] = "Owner";
        }
        return new { Status = 200, Message = "Saved", TeamName = team.Name, TeamId = team.Id };
    }

    /// <summary>Page counts from 1 (0 is taken as 1); MaxItems is the page size (all when 0).</summary>
    object ListDevices(HubTeam team, string search, int maxItems, string sortBy, int page)
    {
        var found = team.Devices.Where(devices.ContainsKey).Select(sn => devices[sn]).Where(d => string.IsNullOrEmpty(search) ||
            d.Name.Contains(search, StringComparison.OrdinalIgnoreCase) || d.SerialNo.ToString().Contains(search) ||
            d.Code.Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();
        var size = maxItems > 0 ? maxItems : Math.Max(1, found.Count);
        page = Math.Max(page, 1);
        var sorted = Sort(found, sortBy, field => field switch { "id" => d => d.Id, "sn" => d => d.SerialNo, "code" => d => d.Code, _ => d => d.Name });
        var list = sorted.Skip((page - 1) * size).Take(size).Select(d => new
        {
            ID = d.Id, d.Name, SN = d.SerialNo, d.Code, d.CKey, Conn = 0, Alrt = 0, SoC = 0m, CLV = 0m, CHV = 0m,
            CLVID = 0, CHVID = 0, BatV = 0m, BatA = 0m, BatP = 0m, CLT = 0m, CHT = 0m
        }).ToList();
        return new { Status = 200, Message = "OK", Page = page, Pages = Math.Max(1, (found.Count + size - 1) / size), Total = found.Count, Devices = list };
    }

    /// <summary>SortBy is a field name with an optional A (ascending, default) or D (descending) suffix, e.g. "nameA".</summary>
    static IEnumerable<T> Sort<T>(IEnumerable<T> items, string sortBy, Func<string, Func<T, object>> keyOf)
    {
        sortBy ??= "";
        var descending = sortBy.EndsWith('D');
        var field = (sortBy.EndsWith('A') || descending ? sortBy[..^1] : sortBy).ToLowerInvariant();
        var key = keyOf(field);
        return descending ? items.OrderByDescending(key) : items.OrderBy(key);
    }

    void IssueCode(HubUser user)
    {
        user.Code = RandomNumberGenerator.GetInt32(100000, 1000000);
        user.CodeIssued = DateTime.UtcNow;
        CodeIssued?.Invoke(user.UserId, user.Code);
    }

    HubUser FindUser(string idOrEmail)
    {
        if (string.IsNullOrWhiteSpace(idOrEmail)) return null;
        var key = idOrEmail.Trim().ToUpperInvariant();
        return users.GetValueOrDefault(key) ?? users.Values.FirstOrDefault(u => u.Email.ToUpperInvariant() == key);
    }

    /// <summary>PwdE = Base64(16-byte IV), 24 characters, followed by Base64(AES-256-CBC-PKCS7(UTF-8 password)).</summary>
    static string DecryptPassword(string pwdE)
    {
        try
        {
            using var aes = Aes.Create();
            aes.Key = PasswordKey;
            var iv = Convert.FromBase64String(pwdE[..24]);
            var cipher = Convert.FromBase64String(pwdE[24..]);
            return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7));
        }
        catch (Exception) { return null; }
    }

    static object Status(int status, string message) => new { Status = status, Message = message };

    static string Str(JsonElement e, string name) =>
        e.TryGetProperty(name, out var v) ? v.ValueKind switch { JsonValueKind.String => v.GetString(), JsonValueKind.Null => null, _ => v.GetRawText() } : null;

    static int Int(JsonElement e, string name) =>
        e.TryGetProperty(name, out var v) && (v.ValueKind == JsonValueKind.Number ? v.TryGetInt32(out var n) : int.TryParse(v.GetString(), out n)) ? n : 0;

    static List<int> Ints(JsonElement e, string name) =>
        e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => x.GetInt32()).ToList() : new List<int>();

    Task PublishAsync(string topic, object body)
    {
        var message = new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(JsonSerializer.Serialize(body)).WithRetainFlag(false).Build();
        return server.InjectApplicationMessage(new InjectedMqttApplicationMessage(message) { SenderClientId = ClientId });
    }
}
