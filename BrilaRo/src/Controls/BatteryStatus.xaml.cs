/*
 * A MAUI layout control that shows the battery's power state. It maps PowerStatus onto three
 * flags, IsCharging, IsDischarging and IsIdle. It also runs a timer, resolved from the Prism
 * container, that animates eight opacity values as a running light. On each tick the next segment
 * in turn is set to full opacity and every segment is faded one step toward a floor of 0.2. Ticks
 * do nothing while the control is idle. The three shunt text properties only carry strings for
 * binding and are not used by this code.
 */
namespace BrilaRo.Controls;

using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

using Microsoft.Maui.Controls;

using Prism.Ioc;

public partial class BatteryStatus : AbsoluteLayout
{

   /// <summary>
   /// Default is Charging, but MAUI raises propertyChanged only on a change, so the constructor
   /// applies the initial value to the three flags once.
   /// </summary>
   public static readonly BindableProperty PowerStatusProperty = BindableProperty.Create(
     nameof(PowerStatus),
     typeof(ControlStatePowerStatus),
     typeof(BatteryStatus),
     ControlStatePowerStatus.Charging,
     BindingMode.OneWay,
     propertyChanged: OnPowerStatusChanged);

   /// <summary>
   /// These three flags are written by OnPowerStatusChanged from PowerStatus. When set that way,
   /// exactly one of them is true.
   /// </summary>
   public static readonly BindableProperty IsChargingProperty = BindableProperty.Create(
     nameof(IsCharging),
     typeof(bool),
     typeof(BatteryStatus),
     defaultValue: false,
     BindingMode.OneWay);

   public static readonly BindableProperty IsDischargingProperty = BindableProperty.Create(
     nameof(IsDischarging),
     typeof(bool),
     typeof(BatteryStatus),
     defaultValue: false,
     BindingMode.OneWay);

   public static readonly BindableProperty IsIdleProperty = BindableProperty.Create(
     nameof(IsIdle),
     typeof(bool),
     typeof(BatteryStatus),
     defaultValue: false,
     BindingMode.OneWay);

   /// <summary>
   /// The eight segment opacities start at 0.3, so the first tick's fade lowers an unlit segment to
   /// the 0.2 floor.
   /// </summary>
   public static readonly BindableProperty Opacity1Property = BindableProperty.Create(
     nameof(Opacity1),
     typeof(double),
     typeof(BatteryStatus),
     defaultValue: 0.3,
     BindingMode.OneWay);

   public static readonly BindableProperty Opacity2Property = BindableProperty.Create(
     nameof(Opacity2),
     typeof(double),
     typeof(BatteryStatus),
     defaultValue: 0.3,
     BindingMode.OneWay);

   public static readonly BindableProperty Opacity3Property = BindableProperty.Create(
     nameof(Opacity3),
     typeof(double),
     typeof(BatteryStatus),
     defaultValue: 0.3,
     BindingMode.OneWay);

   public static readonly BindableProperty Opacity4Property = BindableProperty.Create(
     nameof(Opacity4),
     typeof(double),
     typeof(BatteryStatus),
     defaultValue: 0.3,
     BindingMode.OneWay);

   public static readonly BindableProperty Opacity5Property = BindableProperty.Create(
     nameof(Opacity5),
     typeof(double),
     typeof(BatteryStatus),
     defaultValue: 0.3,
     BindingMode.OneWay);

   public static readonly BindableProperty Opacity6Property = BindableProperty.Create(
     nameof(Opacity6),
     typeof(double),
     typeof(BatteryStatus),
     defaultValue: 0.3,
     BindingMode.OneWay);

   public static readonly BindableProperty Opacity7Property = BindableProperty.Create(
     nameof(Opacity7),
     typeof(double),
     typeof(BatteryStatus),
     defaultValue: 0.3,
     BindingMode.OneWay);

   public static readonly BindableProperty Opacity8Property = BindableProperty.Create(
     nameof(Opacity8),
     typeof(double),
     typeof(BatteryStatus),
     defaultValue: 0.3,
     BindingMode.OneWay);

   /// <summary>
   /// The three shunt strings default to empty, and nothing in this class reads or writes them.
   /// </summary>
   public static readonly BindableProperty ShuntPowerVaTextProperty = BindableProperty.Create(
     nameof(ShuntPowerVaText),
     typeof(string),
     typeof(BatteryStatus),
     "",
     BindingMode.OneWay);

   public static readonly BindableProperty ShuntVoltTextProperty = BindableProperty.Create(
     nameof(ShuntVoltText),
     typeof(string),
     typeof(BatteryStatus),
     "",
     BindingMode.OneWay);

   public static readonly BindableProperty ShuntAmpTextProperty = BindableProperty.Create(
     nameof(ShuntAmpText),
     typeof(string),
     typeof(BatteryStatus),
     "",
     BindingMode.OneWay);

   /// <summary>
   /// _diff is the fade applied to every segment on each tick. _turn is the segment (1 to 8) that
   /// the next non-idle tick lights.
   /// </summary>
   private readonly ITimer _timer;
   private const double _diff = 0.100;
   private int _turn = 1;

   public BatteryStatus()
   {
      this.InitializeComponent();
      // Passing null as oldValue is harmless because the callback only reads newValue.
      OnPowerStatusChanged(this, null, this.PowerStatus);
      // The timer comes from ContainerLocator.Current, so the container must be set up before this
      // control is constructed. Tick is subscribed before Start so that the first tick is handled.
      _timer = ContainerLocator.Current.Resolve<ITimer>();
      _timer.Tick += TimerOnTick;
      _timer.SetInterval(300);
      _timer.Start();
   }

   public ControlStatePowerStatus PowerStatus
   {
      get => (ControlStatePowerStatus)this.GetValue(PowerStatusProperty);
      set => this.SetValue(PowerStatusProperty, value);
   }

   public bool IsCharging
   {
      get => (bool)this.GetValue(IsChargingProperty);
      set => this.SetValue(IsChargingProperty, value);
   }

   public bool IsDischarging
   {
      get => (bool)this.GetValue(IsDischargingProperty);
      set => this.SetValue(IsDischargingProperty, value);
   }

   public bool IsIdle
   {
      get => (bool)this.GetValue(IsIdleProperty);
      set => this.SetValue(IsIdleProperty, value);
   }

   public double Opacity1
   {
      get => (double)this.GetValue(Opacity1Property);
      set => this.SetValue(Opacity1Property, value);
   }

   public double Opacity2
   {
      get => (double)this.GetValue(Opacity2Property);
      set => this.SetValue(Opacity2Property, value);
   }

   public double Opacity3
   {
      get => (double)this.GetValue(Opacity3Property);
      set => this.SetValue(Opacity3Property, value);
   }

   public double Opacity4
   {
      get => (double)this.GetValue(Opacity4Property);
      set => this.SetValue(Opacity4Property, value);
   }

   public double Opacity5
   {
      get => (double)this.GetValue(Opacity5Property);
      set => this.SetValue(Opacity5Property, value);
   }

   public double Opacity6
   {
      get => (double)this.GetValue(Opacity6Property);
      set => this.SetValue(Opacity6Property, value);
   }

   public double Opacity7
   {
      get => (double)this.GetValue(Opacity7Property);
      set => this.SetValue(Opacity7Property, value);
   }

   public double Opacity8
   {
      get => (double)this.GetValue(Opacity8Property);
      set => this.SetValue(Opacity8Property, value);
   }

   public string ShuntPowerVaText
   {
      get => (string)this.GetValue(ShuntPowerVaTextProperty);
      set => this.SetValue(ShuntPowerVaTextProperty, value);
   }
   public string ShuntVoltText {
      get => (string)this.GetValue(ShuntVoltTextProperty);
      set => this.SetValue(ShuntVoltTextProperty, value);
   }
   public string ShuntAmpText
   {
      get => (string)this.GetValue(ShuntAmpTextProperty);
      set => this.SetValue(ShuntAmpTextProperty, value);
   }
   /// <summary>
   /// PowerStatus Charging sets IsCharging and Discharging sets IsDischarging. Any other value
   /// leaves both false, which makes IsIdle true. For example, Discharging gives false, true,
   /// false.
   /// </summary>
   private static void OnPowerStatusChanged(BindableObject bindable, object? oldValue, object? newValue)
   {
      var control = bindable as BatteryStatus;
      // The handler acts only when the bindable object is a BatteryStatus.
      if (bindable is { } && control is { })
      {
         control.IsCharging = (ControlStatePowerStatus)newValue == ControlStatePowerStatus.Charging;
         control.IsDischarging = (ControlStatePowerStatus)newValue == ControlStatePowerStatus.Discharging;
         control.IsIdle = !control.IsCharging && !control.IsDischarging;
      }
   }

   private void TimerOnTick(object? sender, EventArgs e)
   {
      // While idle, the early return freezes all opacities and _turn at their current values
      // rather than resetting them. The animation resumes from the same point once charging or
      // discharging starts again.
      if (this.IsIdle) { return; }

      // The segment whose turn it is jumps to full opacity. Because the fade below runs in the
      // same tick, it ends the tick at 0.9.
      switch (_turn)
      {
         case 1:
            this.Opacity1 = 1;
            break;
         case 2:
            this.Opacity2 = 1;
            break;
         case 3:
            this.Opacity3 = 1;
            break;
         case 4:
            this.Opacity4 = 1;
            break;
         case 5:
            this.Opacity5 = 1;
            break;
         case 6:
            this.Opacity6 = 1;
            break;
         case 7:
            this.Opacity7 = 1;
            break;
         case 8:
            this.Opacity8 = 1;
            break;
      }

      // _turn wraps from 8 back to 1, so each segment is relit every eighth tick. For example,
      // after segment 8 is lit, _turn becomes 1.
      _turn = _turn >= 8 ? 1 : _turn + 1;

      // Each segment loses 0.1 per tick until it reaches 0.2 or less, then it is held at 0.2.
      // Traced for a segment lit at tick t: it shows 0.9, 0.8, 0.7, 0.6, 0.5, 0.4, 0.3, then about
      // 0.2 at tick t+7, and it is relit at t+8. This gives a trailing fade behind the lit
      // segment.
      this.Opacity1 = this.Opacity1 <= 0.2 ? 0.2 : this.Opacity1 - _diff;
      this.Opacity2 = this.Opacity2 <= 0.2 ? 0.2 : this.Opacity2 - _diff;
      this.Opacity3 = this.Opacity3 <= 0.2 ? 0.2 : this.Opacity3 - _diff;
      this.Opacity4 = this.Opacity4 <= 0.2 ? 0.2 : this.Opacity4 - _diff;
      this.Opacity5 = this.Opacity5 <= 0.2 ? 0.2 : this.Opacity5 - _diff;
      this.Opacity6 = this.Opacity6 <= 0.2 ? 0.2 : this.Opacity6 - _diff;
      this.Opacity7 = this.Opacity7 <= 0.2 ? 0.2 : this.Opacity7 - _diff;
      this.Opacity8 = this.Opacity8 <= 0.2 ? 0.2 : this.Opacity8 - _diff;

   }
}
