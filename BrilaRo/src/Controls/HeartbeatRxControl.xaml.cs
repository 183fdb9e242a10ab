/*
 * Shows how long ago a heartbeat arrived, measured against the device's own clock, and recomputes
 * the label on every tick of a timer resolved from the Prism container. Each tick, Refresh
 * compares DeviceTime with RxTime in UTC, writes a short age label to Message, and flips Highlight
 * while the heartbeat counts as recent. The timer starts in the constructor and is stopped and
 * disposed in HeartbeatRxControl_OnUnloaded.
 */
using Garlelio.Core.ToolkitBase.Interfaces;
using Prism.Ioc;

namespace BrilaRo.Controls;

public partial class HeartbeatRxControl
{
    public static readonly BindableProperty MessageProperty =
        BindableProperty.Create(nameof(Message), typeof(string), typeof(HeartbeatRxControl), string.Empty,
            BindingMode.TwoWay);

    public static readonly BindableProperty ShowMessageProperty =
        BindableProperty.Create(nameof(ShowMessage), typeof(bool), typeof(HeartbeatRxControl), null,
            BindingMode.TwoWay);

    public static readonly BindableProperty RxTimeProperty =
        BindableProperty.Create(nameof(RxTime), typeof(DateTime), typeof(HeartbeatRxControl), null,
            BindingMode.OneWay);

    public static readonly BindableProperty DeviceTimeProperty =
        BindableProperty.Create(nameof(DeviceTime), typeof(DateTime), typeof(HeartbeatRxControl), null,
            BindingMode.OneWay);

    public static readonly BindableProperty HighlightProperty =
        BindableProperty.Create(nameof(Highlight), typeof(bool), typeof(HeartbeatRxControl), null,
            BindingMode.TwoWay);

    public static readonly BindableProperty ActiveProperty =
        BindableProperty.Create(nameof(Active), typeof(bool), typeof(HeartbeatRxControl), null,
            BindingMode.TwoWay);

    private readonly ITimer _timer;
    /// <summary>
    /// Remembers whether Highlight has already been flipped during the current run of recent ticks.
    /// </summary>
    private bool _tick;

    public HeartbeatRxControl()
    {
        InitializeComponent();
        // ContainerLocator.Current must already be set when the control is constructed, or this
        // resolve cannot succeed.
        _timer = ContainerLocator.Current.Resolve<ITimer>();
        _timer.SetInterval(1000);
        _timer.Tick += (_, _) => { Refresh(); };
        _timer.Start();
    }

    private void Refresh()
    {
        var diff = DeviceTime.ToUniversalTime() - RxTime.ToUniversalTime();
        // Example ages: 45 s gives "Recent"; 90 min gives Hours 1 and Minutes 30, so "1h 30m"; 3
        // days gives "3D". Ages under -30 s or over 365 days match no branch and give an empty
        // string.
        var message = diff.TotalSeconds is > -30 and < 60
            ? "Recent"
            : diff.Minutes >= 1 && diff.Hours < 1 && diff.Days < 1
                ? $"{diff.Minutes}m"
                : diff.Hours >= 1 && diff.Hours < 24 && diff.Days < 1
                    ? $"{diff.Hours}h {diff.Minutes}m"
                    : diff.Days >= 1 && diff.TotalDays <= 365
                        ? $"{diff.Days}D"
                        : string.Empty;

        if (!string.IsNullOrEmpty(message))
        {
            var cont = message.ToLower().Contains("recent");

            Message = cont ? $"{message} " : $"Last Updated {message} ";

            if (cont)
            {
                // Flips on the first recent tick, then again only while the age is under 2
                // seconds. Later recent ticks leave Highlight as it is.
                if (!_tick || diff.TotalSeconds < 2)
                {
                    _tick = true;
                    ToggleHighlight();
                }
            }
            else
            {
                // Clearing the flag lets the next recent stretch flip Highlight again.
                _tick = false;
            }
        }
        else
        {
            // _tick is left unchanged here.
            Message = string.Empty;
        }
    }

    private void ToggleHighlight()
    {
        Highlight = !Highlight;
    }

    public DateTime RxTime
    {
        get => (DateTime)GetValue(RxTimeProperty);
        set => SetValue(RxTimeProperty, value);
    }

    public DateTime DeviceTime
    {
        get => (DateTime)GetValue(DeviceTimeProperty);
        set => SetValue(DeviceTimeProperty, value);
    }

    public string Message
    {
        get => (string)GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    public bool ShowMessage
    {
        get => (bool)GetValue(ShowMessageProperty);
        set => SetValue(ShowMessageProperty, value);
    }

    public bool Highlight
    {
        get => (bool)GetValue(HighlightProperty);
        set => SetValue(HighlightProperty, value);
    }

    public bool Active
    {
        get => (bool)GetValue(ActiveProperty);
        set => SetValue(ActiveProperty, value);
    }

    private void HeartbeatRxControl_OnUnloaded(object sender, EventArgs e)
    {
        _timer.Stop();
        _timer.Dispose();
    }
}
