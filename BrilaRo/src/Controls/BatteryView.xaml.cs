/*
 * Shows a battery charge level by toggling named images. Each change to the bindable decimal
 * ChargeLevel runs SetUI, which shows every image whose threshold lies below the charge. The XAML
 * visibility stays until the value first differs from its default of 0.
 */
namespace BrilaRo.Controls;

public partial class BatteryView : Grid
{
	public static readonly BindableProperty ChargeLevelProperty =
			BindableProperty.Create(
				"ChargeLevel",
				typeof(decimal),
				typeof(BatteryView),
				(decimal)0m,
				BindingMode.TwoWay,
				propertyChanged: OnChargeLevelChanged);

	public decimal ChargeLevel
	{
		get { return (decimal)GetValue(ChargeLevelProperty); }
		set { SetValue(ChargeLevelProperty, value); }
	}

	private static void OnChargeLevelChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if (bindable != null)
		{
			var c = bindable as BatteryView;
			if (c != null)
			{
				decimal val = (decimal)newValue;

				c.SetUI(val);
			}
		}
	}

	private void SetUI(decimal chargeLevel)
	{
		// Thresholds run 0, 10, …, 100, and D2 yields the names ImgLevel00 through ImgLevel100. A
		// charge of 35 shows ImgLevel00–ImgLevel30 and hides the rest. Missing names and non-Image
		// elements are skipped.
		for (int i = 0; i <= 100; i += 10)
		{
			var element = FindByName("ImgLevel" + i.ToString("D2"));

			if (element != null)
			{
				var img = element as Image;
				if (img != null)
				{
					img.IsVisible = chargeLevel > i;
				}
			}
		}
	}

	public BatteryView()
	{
		InitializeComponent();
	}
}
