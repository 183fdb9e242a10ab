// ConsoleHost: starts the app (009) as its platform does, with the settings that point a run at this machine.
using BrilaRo;
using BrilaRo.Models;
using CommunityToolkit.Mvvm.Messaging;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings.Types;
using Garlelio.Managers;
using Garlelio.Managers.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace ConsoleHost;

public static class AppStart
{
    /// <summary>Where the app keeps its files, the device's UDP address and the MQTT hub (defaults: this machine, the stand-ins).</summary>
    public sealed record Options
    {
        public string DataFolder { get; init; } = Environment.GetEnvironmentVariable("BRILARO_DATA") ?? "consolehost-data";
        public string DeviceAddress { get; init; } = "127.0.0.1";
        public string HubServer { get; init; } = "127.0.0.1";
        public ushort HubPort { get; init; } = 1883;
        public bool HubTls { get; init; }
        /// <summary>The idle monitor's time (SessionManager.IdleTime), to see the idle warning sooner.</summary>
        public double? IdleSeconds { get; init; }
    }

    /// <summary>Options from --data DIR --device ADDRESS --hub HOST --hub-port N --hub-tls --idle SECONDS.</summary>
    public static Options Parse(string[] args)
    {
        var o = new Options();
        for (int i = 0; i < args.Length; i++)
        {
            string Value() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{args[i]} needs a value");
            o = args[i] switch
            {
                "--data" => o with { DataFolder = Value() },
                "--device" => o with { DeviceAddress = Value() },
                "--hub" => o with { HubServer = Value() },
                "--hub-port" => o with { HubPort = ushort.Parse(Value()) },
                "--hub-tls" => o with { HubTls = true },
                "--idle" => o with { IdleSeconds = double.Parse(Value(), System.Globalization.CultureInfo.InvariantCulture) },
                _ => throw new ArgumentException($"unknown option {args[i]}; options: --data DIR --device ADDRESS --hub HOST --hub-port N --hub-tls --idle SECONDS")
            };
        }
        return o;
    }

    /// <summary>Sets up the platform, builds the app, applies the settings (before the app connects) and opens its window.</summary>
    public static Window Start(Options options)
    {
        ConsolePlatform.Setup(options.DataFolder, typeof(MauiProgram).Assembly);
        // The platform's back button: MainActivity.OnBackPressed sends this message.
        ConsolePlatform.Back = () => WeakReferenceMessenger.Default.Send(new RequestBackModel());
        return ConsolePlatform.Start(MauiProgram.CreateMauiApp,
            app =>
            {
                PointAtThisMachine(app.Services.GetRequiredService<IWatchMonToolkitSettings>(), options);
                if (options.IdleSeconds is { } idle && app.Services.GetRequiredService<ISessionManager>() is SessionManager sessions)
                    sessions.IdleTime = TimeSpan.FromSeconds(idle);
            });
    }

    /// <summary>The device address for the UDP transport; the hub as the MQTT connection's custom item (MqttService takes the first).</summary>
    public static void PointAtThisMachine(IWatchMonToolkitSettings settings, Options options)
    {
        settings.DeviceAddress = options.DeviceAddress;
        var hub = settings.Mqtt.CustomList.FirstOrDefault();
        if (hub == null)
            settings.Mqtt.CustomList.Add(hub = new MqttCustomItem { TkAutoClientID = true });
        hub.Server = options.HubServer;
        hub.TkPort = options.HubPort;
        hub.TkSecureMethod = options.HubTls ? MqttSecureMethods.Secure : MqttSecureMethods.Default;
    }
}
