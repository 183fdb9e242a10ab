// Stand-in for the cloud hub: console entry. Usage:
//   HubStandIn [[--port] 1883] [--user email:password]... [--device systemId:serialNo:name[:code]]...
// Then type "forcelogout <userid>" to push a forced logout to that user's sessions.
using System.Threading;
using HubStandIn;

int port = 1883;
var seedUsers = new List<string[]>();
var seedDevices = new List<string[]>();
for (int i = 0; i < args.Length; i++)
{
    string Value() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{args[i]} needs a value");
    switch (args[i])
    {
        case "--port": port = int.Parse(Value()); break;
        case "--user": seedUsers.Add(Value().Split(':', 2)); break;
        case "--device": seedDevices.Add(Value().Split(':', 4)); break;
        default:
            if (!int.TryParse(args[i], out port)) { Console.Error.WriteLine($"unknown option {args[i]}"); return 2; }
            break;
    }
}

var hub = new Hub { Log = line => Console.WriteLine($"{DateTime.Now:HH:mm:ss} {line}") };
hub.CodeIssued += (userId, code) => Console.WriteLine($"{DateTime.Now:HH:mm:ss} verification code for {userId}: {code}");
foreach (var u in seedUsers) hub.AddUser(u[0], u.Length > 1 ? u[1] : "", verified: true);
foreach (var d in seedDevices) hub.AddSeedDevice(int.Parse(d[0]), int.Parse(d[1]), d.Length > 2 ? d[2] : $"BMS {d[1]}", d.Length > 3 ? d[3] : "");
await hub.StartAsync(port);
Console.WriteLine($"hub stand-in listening on 127.0.0.1:{port} (users: {seedUsers.Count}, devices: {seedDevices.Count})");

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "forcelogout")
        Console.WriteLine(await hub.ForceLogoutAsync(words[1]) ? $"forced logout sent to {words[1]}" : $"{words[1]} has no session");
    else if (words.Length > 0)
        Console.WriteLine("commands: forcelogout <userid>");
}
await Task.Delay(Timeout.Infinite);   // stdin closed: keep serving until the process is stopped
return 0;
