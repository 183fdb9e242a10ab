/*
 * A Grid-based dialog that loads its XAML content, then sizes itself to cover the whole main
 * display.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices;

namespace BrilaRo.Views.Dialogs
{
    public partial class PickerDialog : Grid
    {
        public PickerDialog()
        {
            InitializeComponent();
            // Display size is in physical pixels, so dividing by Density gives device-independent
            // units; for example, 1080 px at density 2.75 gives about 392.7.
            WidthRequest = DeviceDisplay.Current.MainDisplayInfo.Width / DeviceDisplay.Current.MainDisplayInfo.Density;
            HeightRequest = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
        }
    }
}
