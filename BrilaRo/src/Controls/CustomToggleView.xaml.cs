/*
 * A tappable Border that keeps an on/off state and a message for each state as bindable
 * properties, and sets the state from the parameter of whichever tap is raised.
 */
using Microsoft.Maui.Controls.Shapes;

namespace BrilaRo.Controls;

public partial class CustomToggleView : Border
{
	public static readonly BindableProperty OffMessageProperty = BindableProperty.Create(nameof(OffMessage), typeof(string), typeof(CustomToggleView), string.Empty);

	public string OffMessage
	{
		get => (string)GetValue(OffMessageProperty);
		set => SetValue(OffMessageProperty, value);
	}

	public static readonly BindableProperty OnMessageProperty = BindableProperty.Create(nameof(OnMessage), typeof(string), typeof(CustomToggleView), string.Empty);

	public string OnMessage
	{
		get => (string)GetValue(OnMessageProperty);
		set => SetValue(OnMessageProperty, value);
	}

	public static readonly BindableProperty IsOnProperty = BindableProperty.Create(nameof(IsOn), typeof(bool), typeof(CustomToggleView), false, BindingMode.OneWay);

	public bool IsOn
	{
		get => Convert.ToBoolean(GetValue(IsOnProperty));
		set => SetValue(IsOnProperty, value);
	}

	public CustomToggleView()
	{
		InitializeComponent();
	}

	private void Switch_Tapped(object sender, TappedEventArgs e)
	{
		// A null parameter gives false, while a string parameter must read True or False, or
		// Convert throws a FormatException.
		IsOn = Convert.ToBoolean(e.Parameter);
	}
}
