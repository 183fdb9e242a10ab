// ConsoleHost: the app on a console. Usage: ConsoleHost [--data DIR] [--device 127.0.0.1] [--hub 127.0.0.1] [--hub-port 1883] [--hub-tls] [--idle SECONDS]
// then type: tap N | type N text | back | wait S | quit (alerts: y / n or the button text). Piped input works; EOF quits.
using ConsoleHost;

AppStart.Start(AppStart.Parse(args));
ConsolePlatform.Run(Console.In, echo: Console.IsInputRedirected);
