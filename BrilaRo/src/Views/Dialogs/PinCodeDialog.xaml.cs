/*
 * Sizes the dialog to cover the whole main display once its XAML layout is built.
 */
namespace BrilaRo.Views.Dialogs
{
    public partial class PinCodeDialog
    {
        public PinCodeDialog()
        {
            InitializeComponent();
            // Pixels divided by density give layout units, e.g. 1080 / 2.75 ≈ 392.7.
            WidthRequest = DeviceDisplay.Current.MainDisplayInfo.Width / DeviceDisplay.Current.MainDisplayInfo.Density;
            HeightRequest = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
        }
    }
}
