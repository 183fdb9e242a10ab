/*
 * Sizes the numpad dialog's grid to cover the device's whole main display, measured at
 * construction.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;
using Button = Microsoft.Maui.Controls.Button;

namespace BrilaRo.Views.Dialogs;

public partial class NumpadDialog : Grid
{
	public NumpadDialog()
	{
		InitializeComponent();
        // Dividing by Density turns physical pixels into layout units, so 1080 pixels at density
        // 2.75 requests about 393 units.
        WidthRequest = DeviceDisplay.Current.MainDisplayInfo.Width / DeviceDisplay.Current.MainDisplayInfo.Density;
        HeightRequest = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
    }
}
