// ConsoleHost: plays the platform's part for a MAUI app on plain net10.0 (dispatcher, essentials, window, page as text, typed commands).
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using CommunityToolkit.Maui.Alerts;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;
using Microsoft.Extensions.DependencyInjection;
using Prism.Services;

namespace ConsoleHost;

/// <summary>
/// What Android does for the app, done on a console: one UI thread with a dispatcher (and timers), the essentials the app
/// calls (file-backed in a folder), the window, the current page as numbered text, and taps/typing/back on it.
/// Usage: Setup(folder); Start(MauiProgram.CreateMauiApp); then Render()/Execute(line), or Run(stdin).
/// Everything that touches pages runs on the UI thread (Invoke).
/// </summary>
public static class ConsolePlatform
{
    public static TextWriter Out { get; set; } = Console.Out;
    public static string Folder { get; private set; }
    public static UiDispatcher Dispatcher { get; private set; }
    public static MauiApp App { get; private set; }
    public static Window Window { get; private set; }
    /// <summary>What the platform's back button does (the app decides; the host sets it).</summary>
    public static Action Back { get; set; }
    /// <summary>Alerts waiting for an answer (Answer(bool) or a typed line in Run).</summary>
    public static readonly ConcurrentQueue<PendingAlert> Alerts = new();
    private static List<Target> _targets = new();

    public sealed record PendingAlert(string Title, string Message, string Accept, string Cancel, TaskCompletionSource<bool> Answer);

    /// <summary>The app's assembly: its name and version are the app's (AppInfo, VersionTracking).</summary>
    public static Assembly AppAssembly { get; private set; }

    /// <summary>The dispatcher, essentials, alert and toast hooks; the folder holds preferences, app data and cache.</summary>
    public static void Setup(string folder, Assembly appAssembly = null)
    {
        AppAssembly = appAssembly ?? Assembly.GetEntryAssembly();
        Folder = Path.GetFullPath(folder);
        Directory.CreateDirectory(Folder);
        // Environment.SpecialFolder.LocalApplicationData is app-private on a phone: keep it in the folder here too.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, ".local", "share"));

        if (Dispatcher == null)
        {
            Dispatcher = new UiDispatcher();
            DispatcherProvider.SetCurrent(new UiDispatcherProvider(Dispatcher));
            SetInternal(typeof(MainThread), "SetCustomImplementation",
                (Func<bool>)(() => !Dispatcher.IsDispatchRequired), (Action<Action>)(a => Dispatcher.Dispatch(a)));
        }

        var preferences = new FilePreferences(Path.Combine(Folder, "preferences.json"));
        var appInfo = new HostAppInfo();
        SetInternal(typeof(Preferences), "SetDefault", preferences);
        SetInternal(typeof(AppInfo), "SetCurrent", appInfo);
        var versionTracking = typeof(Preferences).Assembly.GetType("Microsoft.Maui.ApplicationModel.VersionTrackingImplementation", true);
        SetInternal(typeof(VersionTracking), "SetDefault", Activator.CreateInstance(versionTracking,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { preferences, appInfo }, null));
        SetInternal(typeof(FileSystem), "SetCurrent", new HostFileSystem(Folder));
        SetInternal(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        SetInternal(typeof(DeviceDisplay), "SetCurrent", new HostDeviceDisplay());
        SetInternal(typeof(Email), "SetDefault", new HostEmail());
        SetInternal(typeof(Browser), "SetDefault", new HostBrowser());
        // Device.GetNamedSize (pages built in C#) asks the platform for its named font sizes.
        DependencyService.RegisterSingleton<Microsoft.Maui.Controls.Internals.IFontNamedSizeService>(new HostFontNamedSizes());

        PageDialogService.AlertHandler = (title, message, accept, cancel) =>
        {
            var alert = new PendingAlert(title, message, accept, cancel, new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously));
            Alerts.Enqueue(alert);
            return alert.Answer.Task;
        };
        Toast.Shown = text => Out.WriteLine($"[toast] {text}");
    }

    private static void SetInternal(Type type, string method, params object[] args) =>
        (type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
         ?? throw new MissingMethodException(type.FullName, method)).Invoke(null, args);

    /// <summary>Builds the app on the UI thread and creates its window, as the platform does at launch.</summary>
    public static Window Start(Func<MauiApp> createApp, Action<MauiApp> beforeWindow = null)
    {
        App = Invoke(createApp);
        beforeWindow?.Invoke(App);
        Window = Invoke(() =>
        {
            var app = App.Services.GetRequiredService<IApplication>();
            // The app's context (its handler's), with the platform's animation clock: views that animate find it there.
            var context = new MauiContext(new HostServices(App.Services, new AnimationManager(new HostTicker(Dispatcher))));
            var handler = new HostApplicationHandler();
            handler.SetMauiContext(context);
            ((Element)app).Handler = handler;
            return (Window)app.CreateWindow(new ActivationState(context));
        });
        WaitIdle();
        return Window;
    }

    public static void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

    /// <summary>Runs on the UI thread and waits; exceptions come back to the caller.</summary>
    public static T Invoke<T>(Func<T> func)
    {
        if (!Dispatcher.IsDispatchRequired)
            return func();
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Dispatcher.Dispatch(() =>
        {
            try { done.SetResult(func()); }
            catch (Exception ex) { done.SetException(ex); }
        });
        if (!((IAsyncResult)done.Task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(60)))
            throw new TimeoutException("The UI thread did not answer within 60 s.");
        return done.Task.GetAwaiter().GetResult();
    }

    /// <summary>Waits until the UI thread has had nothing to do for <paramref name="quietMs"/> (at most maxMs).</summary>
    public static void WaitIdle(int quietMs = 300, int maxMs = 5000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(maxMs);
        while (DateTime.UtcNow < end && !(Dispatcher.Pending == 0 && (DateTime.UtcNow - Dispatcher.LastActivity).TotalMilliseconds >= quietMs))
            Thread.Sleep(20);
    }

    /// <summary>The page the user sees: the top modal page, else the NavigationPage's current page, else the window's page.</summary>
    public static Page CurrentPage => Invoke(() =>
    {
        var page = Window?.Navigation.ModalStack.LastOrDefault() ?? Window?.Page;
        while (page is NavigationPage nav && nav.CurrentPage != null)
            page = nav.CurrentPage;
        return page;
    });

    // ---------------------------------------------------------------- page as text

    private sealed record Target(Element Element, object Item = null, Element Owner = null);

    /// <summary>The current page as text; actionable elements get numbers for Tap/Type.</summary>
    public static string Render() => Invoke(() =>
    {
        var page = CurrentPage;
        var sb = new StringBuilder();
        _targets = new List<Target>();
        if (page == null)
            return "(no page)";
        sb.AppendLine($"== {(string.IsNullOrEmpty(page.Title) ? "" : page.Title + " ")}({page.GetType().Name}{(Window.Navigation.ModalStack.Count > 0 ? ", modal" : "")}) ==");
        Walk(page, "  ", sb, false, false);
        return sb.ToString().TrimEnd();
    });

    /// <summary>The number of the first actionable element whose text contains <paramref name="text"/> (after Render), or -1.</summary>
    public static int Find(string text)
    {
        var lines = Render().Split('\n');
        foreach (var line in lines)
            if (line.TrimStart().StartsWith('[') && line.Contains(text, StringComparison.OrdinalIgnoreCase))
                return int.Parse(line.TrimStart()[1..line.TrimStart().IndexOf(']')]);
        return -1;
    }

    private static void Walk(Element e, string pad, StringBuilder sb, bool quiet, bool blocked)
    {
        if (e is VisualElement { IsVisible: false })
            return;
        blocked |= e is Layout { InputTransparent: true, CascadeInputTransparent: true };
        bool canTap = !blocked && e is VisualElement { InputTransparent: false };
        string line = null;
        switch (e)
        {
            case Label l:
                line = canTap && l.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? Add(l, $"tap: {LabelText(l)}") : LabelText(l);
                break;
            case Button b:
                if (canTap) line = Add(b, $"button \"{b.Text}\"{Enabled(b)}");
                break;
            case ImageButton ib:
                if (canTap) line = Add(ib, $"image button ({SourceName(ib.Source)}){Enabled(ib)}");
                break;
            case Entry en:
                line = Add(en, $"entry <{en.Placeholder}> \"{(en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text)}\"{Enabled(en)}");
                break;
            case Editor ed:
                line = Add(ed, $"editor <{ed.Placeholder}> \"{ed.Text}\"{Enabled(ed)}");
                break;
            case SearchBar s:
                line = Add(s, $"search <{s.Placeholder}> \"{s.Text}\"");
                break;
            case Switch sw:
                line = Add(sw, $"switch {(sw.IsToggled ? "on" : "off")}");
                break;
            case CheckBox cb:
                line = Add(cb, $"checkbox [{(cb.IsChecked ? "x" : " ")}]");
                break;
            case Picker p:
                line = Add(p, $"picker <{p.Title}> \"{p.Items.ElementAtOrDefault(p.SelectedIndex)}\"");
                break;
            case ActivityIndicator { IsRunning: true }:
                line = "(busy)";
                break;
            case GroupableItemsView { IsGrouped: true } g:
                // A grouped list: each group's header (its template's text), then the group's items.
                foreach (var group in g.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
                {
                    var header = ItemView(g, group, g.GroupHeaderTemplate);
                    sb.Append(pad).AppendLine($"-- {(header != null ? Collect(header) : group?.ToString())} --");
                    WalkItems(g, group as IEnumerable, g.ItemTemplate, pad, sb, null);
                }
                return;
            case ItemsView iv:
                // A grouped list shows the groups' items (each group is a list of them).
                WalkItems(iv, iv is GroupableItemsView { IsGrouped: true } ? iv.ItemsSource?.Cast<IEnumerable>().SelectMany(g => g.Cast<object>()).ToList() : iv.ItemsSource,
                    iv.ItemTemplate, pad, sb, iv.EmptyView);
                return;
            case ListView lv:
                WalkItems(lv, lv.ItemsSource, lv.ItemTemplate, pad, sb, null);
                return;
        }

        // A two-part toggle control (a bool IsOn, its halves tapped below): its state.
        if (line == null && e.GetType().GetProperty("IsOn")?.GetValue(e) is bool isOn)
            line = $"toggle {(isOn ? "on" : "off")}{(e is VisualElement { IsEnabled: false } ? " (disabled)" : "")}:";
        if (line == null && canTap && e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
        {
            line = Add(v, $"tap: {Collect(v)}");
            quiet = true;
        }
        if (line != null && (!quiet || line.StartsWith('[')))
            sb.Append(pad).AppendLine(line);
        foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>())
            Walk(child, pad, sb, quiet, blocked);
    }

    private static void WalkItems(Element owner, IEnumerable source, DataTemplate template, string pad, StringBuilder sb, object empty)
    {
        var items = source?.Cast<object>().ToList() ?? new List<object>();
        if (items.Count == 0 && empty is string emptyText)
            sb.Append(pad).AppendLine(emptyText);
        foreach (var item in items)
        {
            var view = ItemView(owner, item, template);
            var text = view != null ? Collect(view) : item?.ToString();
            // A tap that covers the whole item (same text) is the item's own tap: the item's number; what lies inside is listed below it.
            var whole = view == null ? null : Descendants(view).OfType<View>().FirstOrDefault(x =>
                x.IsVisible && x.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && Collect(x) == text);
            var selected = owner is SelectableItemsView sv && (Equals(sv.SelectedItem, item) || sv.SelectedItems?.Contains(item) == true);
            sb.Append(pad).AppendLine(Add(whole ?? (Element)view, $"item: {text}{(selected ? " (selected)" : "")}", item, owner));
            var inside = whole != null ? ((IVisualTreeElement)whole).GetVisualChildren().OfType<Element>() : new Element[] { view };
            foreach (var child in inside.Where(x => x != null))
                Walk(child, pad + "    ", sb, true, false);
        }
    }

    /// <summary>The item rendered through the template (a selector picks it), bound to the item, parented for relative bindings.</summary>
    private static View ItemView(Element owner, object item, DataTemplate template)
    {
        if (template is DataTemplateSelector selector)
            template = selector.SelectTemplate(item, owner);
        if (template == null)
            return null;
        var content = template.CreateContent();
        var view = content as View ?? (content as ViewCell)?.View;
        if (view == null)
            return null;
        view.BindingContext = item;
        view.Parent = owner;
        return view;
    }

    private static string Add(Element element, string text, object item = null, Element owner = null)
    {
        _targets.Add(new Target(element, item, owner));
        return $"[{_targets.Count}] {text}";
    }

    private static string Enabled(VisualElement e) => e.IsEnabled ? "" : " (disabled)";

    private static string LabelText(Label l) =>
        l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : string.IsNullOrEmpty(l.Text) ? null : l.Text;

    private static string SourceName(ImageSource source) => source switch
    {
        FileImageSource f => f.File,
        FontImageSource f => f.Glyph,
        UriImageSource u => u.Uri?.ToString(),
        null => "",
        _ => source.GetType().Name
    };

    private static IEnumerable<Element> Descendants(Element e) =>
        new[] { e }.Concat(((IVisualTreeElement)e).GetVisualChildren().OfType<Element>().SelectMany(Descendants));

    /// <summary>The visible texts under an element, one string.</summary>
    private static string Collect(Element e)
    {
        var parts = new List<string>();
        void Visit(Element x)
        {
            if (x is VisualElement { IsVisible: false })
                return;
            switch (x)
            {
                case Label l when LabelText(l) is { } t: parts.Add(t); break;
                case Button b when !string.IsNullOrEmpty(b.Text): parts.Add(b.Text); break;
                case Image i: parts.Add($"({SourceName(i.Source)})"); break;
                case ImageButton ib: parts.Add($"({SourceName(ib.Source)})"); break;
                case Entry en: parts.Add($"\"{en.Text}\""); break;
            }
            foreach (var child in ((IVisualTreeElement)x).GetVisualChildren().OfType<Element>())
                Visit(child);
        }
        Visit(e);
        return string.Join(" | ", parts);
    }

    // ---------------------------------------------------------------- commands

    /// <summary>Taps the numbered element of the last Render: button, image button, entry (focus), tap gesture, item, switch, checkbox.</summary>
    public static string Tap(int n) => Invoke(() =>
    {
        var t = TargetAt(n);
        switch (t.Element)
        {
            case VisualElement { IsEnabled: false }:
                return "disabled";
            case Button b:
                b.SendClicked();
                return null;
            case ImageButton ib:
                ib.SendClicked();
                return null;
            case Entry en:
                // A tap focuses the field, as on the phone (its Focused handlers run), then leaves it.
                en.SetValue(VisualElement.IsFocusedPropertyKey, true);
                en.SetValue(VisualElement.IsFocusedPropertyKey, false);
                return null;
            case Switch sw:
                sw.IsToggled = !sw.IsToggled;
                return null;
            case CheckBox cb:
                cb.IsChecked = !cb.IsChecked;
                return null;
        }
        var tap = (t.Element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
        if (tap == null && t.Owner is SelectableItemsView sel && sel.SelectionMode != SelectionMode.None)
        {
            if (sel.SelectionMode == SelectionMode.Single) sel.SelectedItem = t.Item;
            else if (!sel.SelectedItems.Contains(t.Item)) sel.SelectedItems.Add(t.Item);
            return null;
        }
        if (tap == null && t.Owner is ListView lv)
        {
            var cell = new ViewCell { View = (View)t.Element, BindingContext = t.Item };
            lv.NotifyRowTapped(lv.ItemsSource.Cast<object>().ToList().IndexOf(t.Item), cell);
            return null;
        }
        if (tap == null)
            return t.Item != null ? "this item is not selectable" : "nothing to tap there";
        // TapGestureRecognizer.SendTapped (internal) runs the command and raises Tapped, as a platform tap does.
        var send = typeof(TapGestureRecognizer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .First(m => m.Name == "SendTapped");
        send.Invoke(tap, send.GetParameters().Select((p, i) => i == 0 ? (object)t.Element : null).ToArray());
        return null;
    });

    /// <summary>Types into the numbered entry/editor/search bar (then Completed / search), or picks a picker item by text or index.</summary>
    public static string Type(int n, string text) => Invoke(() =>
    {
        var t = TargetAt(n);
        switch (t.Element)
        {
            case Entry en:
                en.Text = text;
                en.SendCompleted();
                return null;
            case Editor ed:
                ed.Text = text;
                ed.SendCompleted();
                return null;
            case SearchBar s:
                s.Text = text;
                s.OnSearchButtonPressed();
                return null;
            case Picker p:
                var index = p.Items.ToList().FindIndex(x => string.Equals(x, text, StringComparison.OrdinalIgnoreCase));
                p.SelectedIndex = index >= 0 ? index : int.TryParse(text, out var i) ? i : -1;
                return null;
        }
        return "not a text field";
    });

    private static Target TargetAt(int n) =>
        n >= 1 && n <= _targets.Count ? _targets[n - 1] : throw new InvalidOperationException($"no element [{n}] on the page");

    /// <summary>Answers the oldest waiting alert (true = accept).</summary>
    public static bool Answer(bool accept)
    {
        if (!Alerts.TryDequeue(out var alert))
            return false;
        alert.Answer.TrySetResult(accept);
        return true;
    }

    /// <summary>Runs one typed command; false for quit. Unknown commands print help.</summary>
    public static bool Execute(string line)
    {
        var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string result = null;
        try
        {
            switch (parts.FirstOrDefault()?.ToLowerInvariant())
            {
                case null:
                    break;
                case "quit":
                case "exit":
                    return false;
                case "tap" when parts.Length == 2 && int.TryParse(parts[1], out var n):
                    result = Tap(n);
                    break;
                case "type" when parts.Length >= 2 && int.TryParse(parts[1], out var n):
                    result = Type(n, parts.Length == 3 ? parts[2] : "");
                    break;
                case "back":
                    Invoke(() => Back?.Invoke());
                    break;
                case "wait" when parts.Length == 2 && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s):
                    Thread.Sleep(TimeSpan.FromSeconds(s));
                    break;
                default:
                    result = "commands: tap N | type N text | back | wait S | quit";
                    break;
            }
        }
        catch (Exception ex)
        {
            result = (ex as TargetInvocationException)?.InnerException?.Message ?? ex.Message;
        }
        if (result != null)
            Out.WriteLine($"({result})");
        return true;
    }

    /// <summary>The console loop: page, command, page ... Alerts are answered by the next line (y / n or the button text). EOF = quit.</summary>
    public static void Run(TextReader input, bool echo)
    {
        Out.WriteLine(Render());
        while (true)
        {
            if (Alerts.TryPeek(out var alert))
            {
                Out.WriteLine($"ALERT {alert.Title}: {alert.Message}  " +
                              (alert.Accept == null ? $"[any line = {alert.Cancel}]" : $"[y = {alert.Accept}] [n = {alert.Cancel}]"));
                var answer = input.ReadLine();
                if (answer == null || answer.Trim() == "quit")
                    return;
                if (echo) Out.WriteLine($"> {answer}");
                answer = answer.Trim();
                Answer(alert.Accept != null && (answer.Equals("y", StringComparison.OrdinalIgnoreCase) || answer.Equals("yes", StringComparison.OrdinalIgnoreCase)
                                               || answer.Equals(alert.Accept, StringComparison.OrdinalIgnoreCase)));
            }
            else
            {
                var line = input.ReadLine();
                if (line == null)
                    return;
                if (echo) Out.WriteLine($"> {line}");
                if (!Execute(line))
                    return;
            }
            WaitIdle();
            Out.WriteLine(Render());
        }
    }
}

// -------------------------------------------------------------------- dispatcher

/// <summary>One UI thread running queued work in order, with a SynchronizationContext so awaits come back to it.</summary>
public sealed class UiDispatcher : IDispatcher
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;
    private int _pending;

    public UiDispatcher()
    {
        _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
        _thread.Start();
    }

    public int Pending => Volatile.Read(ref _pending);
    public DateTime LastActivity { get; private set; } = DateTime.UtcNow;
    public bool IsDispatchRequired => Thread.CurrentThread != _thread;

    public bool Dispatch(Action action)
    {
        Interlocked.Increment(ref _pending);
        _queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Timer timer = null;
        timer = new Timer(_ => { timer.Dispose(); Dispatch(action); }, null, delay, Timeout.InfiniteTimeSpan);
        return true;
    }

    public IDispatcherTimer CreateTimer() => new UiDispatcherTimer(this);

    private void Loop()
    {
        SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            try { action(); }
            catch (Exception ex) { Console.Error.WriteLine($"[UI thread] unhandled: {ex}"); }
            LastActivity = DateTime.UtcNow;
            Interlocked.Decrement(ref _pending);
        }
    }

    private sealed class UiSynchronizationContext(UiDispatcher dispatcher) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => dispatcher.Dispatch(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (!dispatcher.IsDispatchRequired) { d(state); return; }
            using var done = new ManualResetEventSlim();
            dispatcher.Dispatch(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}

/// <summary>Ticks on the UI thread.</summary>
public sealed class UiDispatcherTimer(UiDispatcher dispatcher) : IDispatcherTimer
{
    private Timer _timer;
    private TimeSpan _interval;
    /// <summary>As on the phone, a new interval of a running timer applies from the next tick.</summary>
    public TimeSpan Interval { get => _interval; set { _interval = value; _timer?.Change(value, IsRepeating ? value : Timeout.InfiniteTimeSpan); } }
    public bool IsRepeating { get; set; } = true;
    public bool IsRunning { get; private set; }
    public event EventHandler Tick;

    public void Start()
    {
        if (IsRunning) return;
        IsRunning = true;
        _timer = new Timer(_ => dispatcher.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
    }

    public void Stop()
    {
        IsRunning = false;
        _timer?.Dispose();
        _timer = null;
    }

    private void OnTick()
    {
        if (!IsRunning) return;
        if (!IsRepeating) Stop();
        Tick?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>The app has one UI thread: every thread gets its dispatcher (as Android hands non-UI threads the app's).</summary>
public sealed class UiDispatcherProvider(UiDispatcher dispatcher) : IDispatcherProvider
{
    public IDispatcher GetForCurrentThread() => dispatcher;
}

/// <summary>The app's handler on the console: no native view, only the context it hands to the app's elements.</summary>
public sealed class HostApplicationHandler() : Microsoft.Maui.Handlers.ElementHandler<IApplication, object>(new PropertyMapper<IApplication, HostApplicationHandler>())
{
    protected override object CreatePlatformElement() => new object();
}

/// <summary>The app's services, with the host's animation manager.</summary>
public sealed class HostServices(IServiceProvider services, Microsoft.Maui.Animations.IAnimationManager animations) : IServiceProvider
{
    public object GetService(Type serviceType) =>
        serviceType == typeof(Microsoft.Maui.Animations.IAnimationManager) ? animations : services.GetService(serviceType);
}

/// <summary>The animation clock: a console shows no frames, so animations step once a second, on the UI thread.</summary>
public sealed class HostTicker(UiDispatcher dispatcher) : Microsoft.Maui.Animations.ITicker
{
    private Timer _timer;
    public bool IsRunning => _timer != null;
    public bool SystemEnabled => true;
    public int MaxFps { get; set; } = 1;
    public Action Fire { get; set; }
    public void Start() => _timer ??= new Timer(_ => dispatcher.Dispatch(() => Fire?.Invoke()), null, 1000, 1000);
    public void Stop() { _timer?.Dispose(); _timer = null; }
}

// -------------------------------------------------------------------- essentials

/// <summary>Preferences in one JSON file: shared name -> key -> invariant text.</summary>
public sealed class FilePreferences : IPreferences
{
    private readonly string _file;
    private readonly Dictionary<string, Dictionary<string, string>> _data;

    public FilePreferences(string file)
    {
        _file = file;
        _data = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file))
            : new();
    }

    private Dictionary<string, string> Shared(string sharedName)
    {
        sharedName ??= "";
        if (!_data.TryGetValue(sharedName, out var values))
            _data[sharedName] = values = new();
        return values;
    }

    public bool ContainsKey(string key, string sharedName = null) { lock (_data) return Shared(sharedName).ContainsKey(key); }

    public void Remove(string key, string sharedName = null) { lock (_data) { Shared(sharedName).Remove(key); Save(); } }

    public void Clear(string sharedName = null) { lock (_data) { Shared(sharedName).Clear(); Save(); } }

    public void Set<T>(string key, T value, string sharedName = null)
    {
        lock (_data)
        {
            if (value == null) Shared(sharedName).Remove(key);
            else Shared(sharedName)[key] = value switch
            {
                DateTime d => d.ToBinary().ToString(CultureInfo.InvariantCulture),
                DateTimeOffset d => d.ToString("O", CultureInfo.InvariantCulture),
                IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString()
            };
            Save();
        }
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        string text;
        lock (_data)
            if (!Shared(sharedName).TryGetValue(key, out text))
                return defaultValue;
        object value = typeof(T) == typeof(DateTime) ? DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture))
            : typeof(T) == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
            : typeof(T) == typeof(string) ? text
            : Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        return (T)value;
    }

    private void Save() => File.WriteAllText(_file, JsonSerializer.Serialize(_data));
}

public sealed class HostFileSystem(string folder) : IFileSystem
{
    public string AppDataDirectory { get; } = Directory.CreateDirectory(Path.Combine(folder, "AppData")).FullName;
    public string CacheDirectory { get; } = Directory.CreateDirectory(Path.Combine(folder, "Cache")).FullName;

    /// <summary>Package files are the files shipped next to the program.</summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) =>
        Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

    public Task<bool> AppPackageFileExistsAsync(string filename) =>
        Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

/// <summary>The app's name and version are those of its assembly.</summary>
public sealed class HostAppInfo : IAppInfo
{
    private static Assembly AppAssembly => ConsolePlatform.AppAssembly;

    public string PackageName => AppAssembly.GetName().Name;
    public string Name => AppAssembly.GetName().Name;
    public Version Version => AppAssembly.GetName().Version ?? new Version(1, 0);
    public string VersionString => Version.ToString(3);
    public string BuildString => Version.Revision < 0 ? "0" : Version.Revision.ToString(CultureInfo.InvariantCulture);
    public void ShowSettingsUI() => ConsolePlatform.Out.WriteLine("[settings] (the system's app settings would open here)");
    public AppTheme RequestedTheme => AppTheme.Dark;
    public AppPackagingModel PackagingModel => AppPackagingModel.Unpackaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

public sealed class HostDeviceInfo : IDeviceInfo
{
    public string Model => "ConsoleHost";
    public string Manufacturer => "none";
    public string Name => Environment.MachineName;
    public string VersionString => Environment.OSVersion.Version.ToString();
    public Version Version => Environment.OSVersion.Version;
    public DevicePlatform Platform { get; } = DevicePlatform.Create("Console");
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

/// <summary>A phone-sized screen: 1080 x 2340 pixels at density 3 (360 x 780).</summary>
public sealed class HostDeviceDisplay : IDeviceDisplay
{
    public bool KeepScreenOn { get; set; }
    public DisplayInfo MainDisplayInfo { get; } = new(1080, 2340, 3, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
    public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
}

/// <summary>The mail the app would hand to the mail app, shown as text.</summary>
public sealed class HostEmail : IEmail
{
    public bool IsComposeSupported => true;

    public Task ComposeAsync(EmailMessage message)
    {
        ConsolePlatform.Out.WriteLine($"[mail] to: {string.Join(", ", message?.To ?? new())} subject: {message?.Subject}\n{message?.Body}");
        return Task.CompletedTask;
    }
}

/// <summary>The named font sizes of a phone screen, in device-independent units.</summary>
public sealed class HostFontNamedSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
{
#pragma warning disable CS0612, CS0618 // NamedSize is obsolete, but pages still ask for it
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 14,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Body => 16,
        NamedSize.Caption => 12,
        NamedSize.Header => 96,
        NamedSize.Title => 24,
        NamedSize.Subtitle => 16,
        _ => 14,
    };
#pragma warning restore CS0612, CS0618
}

/// <summary>The address the app would open in the browser, shown as text.</summary>
public sealed class HostBrowser : IBrowser
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        ConsolePlatform.Out.WriteLine($"[browser] {uri}");
        return Task.FromResult(true);
    }
}
