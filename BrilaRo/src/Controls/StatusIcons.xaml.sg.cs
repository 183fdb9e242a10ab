/*
 * Builds a horizontally scrolling strip of status image buttons, all driven by bindings under
 * StatusIconsViewModel.StatusModel on the inherited BindingContext. The constructor runs
 * InitializeComponent. That method styles the grid, adds an implicit ImageButton style, and fills
 * a horizontal stack inside a scroll view. Four icon sources pass through the converter from
 * FindStatusIconConverter, each with a parameter of value|icon pairs.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Internals;
using global::Microsoft.Maui.Controls.Shapes;
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui.Controls.PlatformConfiguration;
using global::Microsoft.Maui.Graphics;
using TapGestureRecognizer = global::Microsoft.Maui.Controls.TapGestureRecognizer;
using PointerGestureRecognizer = global::Microsoft.Maui.Controls.PointerGestureRecognizer;
using DragGestureRecognizer = global::Microsoft.Maui.Controls.DragGestureRecognizer;
using DropGestureRecognizer = global::Microsoft.Maui.Controls.DropGestureRecognizer;
using Image = global::Microsoft.Maui.Controls.Image;
using Button = global::Microsoft.Maui.Controls.Button;

namespace BrilaRo.Controls
{
    [XamlFilePath("Controls\\StatusIcons.xaml")]
    public class StatusIcons : Grid
    {
        public StatusIcons()
        {
            // The converter is resolved once while the bindings are built, so it must be
            // registered before this control is constructed.
            InitializeComponent();
        }

        /// <summary>
        /// This control's own resources win over the application's for the same key.
        /// </summary>
        private IValueConverter FindStatusIconConverter()
        {
            // The lookup runs on every call: InitializeComponent calls this method four times,
            // once per converted Source binding.
            if (Resources.TryGetValue("StatusIconConverter", out var converter))
            {
                // A resource under this key that is not an IValueConverter throws
                // InvalidCastException.
                return (IValueConverter)converter;
            }

            // When no Application exists, the app-wide lookup is skipped.
            if (Application.Current != null && Application.Current.Resources.TryGetValue("StatusIconConverter", out converter))
            {
                return (IValueConverter)converter;
            }

            // Null leaves the Source bindings without a converter, so they receive the raw status
            // value.
            return null;
        }

        /// <summary>
        /// The style has no key, so it applies to every ImageButton below. Values set on a button
        /// itself, such as the HeightRequest of 25 or 20 and the WidthRequest of 15, override the
        /// style's 35 and 20.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private void InitializeComponent()
        {
    var StatusIcons = this;
        var nameScope = NameScope.GetNameScope(StatusIcons) ?? new NameScope();
        NameScope.SetNameScope(StatusIcons, nameScope);
        StatusIcons.SetValue(VisualElement.BackgroundColorProperty, new Color(0.09803922f, 0.14901961f, 0.27450982f, 1f));
        StatusIcons.SetValue(VisualElement.HeightRequestProperty, 48d);
        StatusIcons.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
        StatusIcons.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            var setterResource1 = new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(7d, 0d)
            };

            var setterResource2 = new Setter
            {
                Property = VisualElement.HeightRequestProperty,
                Value = 35d
            };

            var setterResource3 = new Setter
            {
                Property = VisualElement.WidthRequestProperty,
                Value = 20d
            };

            var setterResource4 = new Setter
            {
                Property = ImageButton.AspectProperty,
                Value = Aspect.AspectFit
            };

            var styleResource0 = new Style(typeof(ImageButton))
            {
                Setters =
                {
                    setterResource1,
                    setterResource2,
                    setterResource3,
                    setterResource4,
                }
            };

        StatusIcons.Resources.Add(styleResource0);

        var scrollView1 = new ScrollView
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Always,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            Orientation = ScrollOrientation.Horizontal,
        };

        scrollView1.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.ShowIcons"));

        var imageButton1 = new ImageButton();

        imageButton1.SetBinding(ImageButton.CommandProperty, new Binding("StatusIconsViewModel.StatusModel.IsConnected.StatusCommand"));

        imageButton1.SetBinding(VisualElement.OpacityProperty, new Binding("StatusIconsViewModel.StatusModel.HeartBeat"));

        imageButton1.SetBinding(ImageButton.SourceProperty, new Binding("StatusIconsViewModel.StatusModel.IsConnected.Value", converter: FindStatusIconConverter(),
             converterParameter: "false|ic_status_no_connection,true|ic_status_heartbeat"));

        var horizontalStackLayout1 = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };

        horizontalStackLayout1.Children.Add(imageButton1);

        var imageButton2 = new ImageButton();

        imageButton2.SetBinding(ImageButton.CommandProperty, new Binding("StatusIconsViewModel.StatusModel.IsConnected.StatusCommand"));

        imageButton2.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.TransportMode.Value"));

        imageButton2.SetBinding(ImageButton.SourceProperty, new Binding("StatusIconsViewModel.StatusModel.TransportMode.Value", converter: FindStatusIconConverter(),
             converterParameter: "Serial|ic_status_usb_connection,Wifi|ic_status_wifi_connection,MQTT|ic_status_mqtt_connection"));

        horizontalStackLayout1.Children.Add(imageButton2);

        var imageButton3 = new ImageButton();

        imageButton3.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.IsConnected.Value"));

        imageButton3.SetBinding(ImageButton.SourceProperty, new Binding("StatusIconsViewModel.StatusModel.DischargePowerRateState.Value", converter: FindStatusIconConverter(),
             converterParameter: "LimPower|ic_status_discharge_limp,Normal|ic_status_discharge_on,Off|ic_status_discharge_off"));

        horizontalStackLayout1.Children.Add(imageButton3);

        var imageButton4 = new ImageButton();

        imageButton4.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.IsConnected.Value"));

        imageButton4.SetBinding(ImageButton.SourceProperty, new Binding("StatusIconsViewModel.StatusModel.ChargePowerRateState.Value", converter: FindStatusIconConverter(),
             converterParameter: "LimPower|ic_status_charge_limp,Normal|ic_status_charge_normal,Off|ic_status_charge_off"));

        horizontalStackLayout1.Children.Add(imageButton4);

        var imageButton5 = new ImageButton
        {
            HeightRequest = 25d,
        };

        imageButton5.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.BmsChargeComplete.Value"));

        imageButton5.Source = ImageSource.FromFile("ic_status_charge_complete");

        horizontalStackLayout1.Children.Add(imageButton5);

        var imageButton6 = new ImageButton();

        imageButton6.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.PlcCriticalState.Value"));

        imageButton6.Source = ImageSource.FromFile("ic_status_critical_fault");

        horizontalStackLayout1.Children.Add(imageButton6);

        var imageButton7 = new ImageButton();

        imageButton7.SetBinding(ImageButton.CommandProperty, new Binding("StatusIconsViewModel.StatusModel.PlcHeatingState.StatusCommand"));

        imageButton7.SetValue(ImageButton.CommandParameterProperty, Enum.Parse<global::Garlelio.Common.Enums.MenuSubItemType>("PB"));

        imageButton7.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.PlcHeatingState.Value"));

        imageButton7.Source = ImageSource.FromFile("ic_status_heating_on");

        horizontalStackLayout1.Children.Add(imageButton7);

        var imageButton8 = new ImageButton();

        imageButton8.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.PlcCoolingState.Value"));

        imageButton8.Source = ImageSource.FromFile("ic_status_cooling_on");

        horizontalStackLayout1.Children.Add(imageButton8);

        var imageButton9 = new ImageButton();

        imageButton9.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.NewSoftwareUpdate.Value"));

        imageButton9.Source = ImageSource.FromFile("ic_status_new_software");

        horizontalStackLayout1.Children.Add(imageButton9);

        var imageButton10 = new ImageButton();

        imageButton10.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.FirmwareUpdateAvailable.Value"));

        imageButton10.Source = ImageSource.FromFile("ic_status_new_firmware");

        horizontalStackLayout1.Children.Add(imageButton10);

        var imageButton11 = new ImageButton
        {
            HeightRequest = 25d,
        };

        imageButton11.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.UsbPower.Value"));

        imageButton11.Source = ImageSource.FromFile("ic_status_usb_powered");

        horizontalStackLayout1.Children.Add(imageButton11);

        var imageButton12 = new ImageButton();

        imageButton12.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.ThingSpeak.Value"));

        imageButton12.Source = ImageSource.FromFile("ic_status_toolkit_logging");

        horizontalStackLayout1.Children.Add(imageButton12);

        var imageButton13 = new ImageButton();

        imageButton13.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.PendingSetup.Value"));

        imageButton13.Source = ImageSource.FromFile("ic_status_pending_collection");

        horizontalStackLayout1.Children.Add(imageButton13);

        var imageButton14 = new ImageButton();

        imageButton14.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.SyncTaskRequired.Value"));

        imageButton14.Source = ImageSource.FromFile("ic_status_device_sync");

        horizontalStackLayout1.Children.Add(imageButton14);

        var imageButton15 = new ImageButton();

        imageButton15.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.BypassVerified.Value"));

        imageButton15.Source = ImageSource.FromFile("ic_status_bypass_testing");

        horizontalStackLayout1.Children.Add(imageButton15);

        var imageButton16 = new ImageButton();

        imageButton16.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.BmsChargeTempRelief.Value"));

        imageButton16.Source = ImageSource.FromFile("ic_status_charge_heat_relief");

        horizontalStackLayout1.Children.Add(imageButton16);

        var imageButton17 = new ImageButton();

        imageButton17.SetBinding(ImageButton.CommandProperty, new Binding("StatusIconsViewModel.StatusModel.WizardSetupRequired.StatusCommand"));

        imageButton17.SetValue(ImageButton.CommandParameterProperty, global::Garlelio.Common.Enums.MenuSubItemType.SetupWizard);

        imageButton17.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.WizardSetupRequired.Value"));

        imageButton17.Source = ImageSource.FromFile("ic_status_setup_wizard");

        horizontalStackLayout1.Children.Add(imageButton17);

        var imageButton18 = new ImageButton();

        imageButton18.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.CellMonNetworkFault.Value"));

        imageButton18.Source = ImageSource.FromFile("ic_status_network_test");

        horizontalStackLayout1.Children.Add(imageButton18);

        var imageButton19 = new ImageButton();

        imageButton19.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.SupervisorAccLoVoltAlert.Value"));

        imageButton19.Source = ImageSource.FromFile("ic_status_low_supervisor_volt");

        horizontalStackLayout1.Children.Add(imageButton19);

        var imageButton20 = new ImageButton();

        imageButton20.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.CellmonFwUpdate.Value"));

        imageButton20.Source = ImageSource.FromFile("ic_status_firmware_update");

        horizontalStackLayout1.Children.Add(imageButton20);

        var imageButton21 = new ImageButton
        {
            HeightRequest = 20d,
        };

        imageButton21.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.ReadOnly.Value"));

        imageButton21.Source = ImageSource.FromFile("ic_status_readonly");

        imageButton21.SetValue(VisualElement.WidthRequestProperty, 15d);

        horizontalStackLayout1.Children.Add(imageButton21);

        var imageButton22 = new ImageButton();

        imageButton22.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.BmsHiTempAlert.Value"));

        imageButton22.Source = ImageSource.FromFile("ic_status_high_temp_alert");

        horizontalStackLayout1.Children.Add(imageButton22);

        var imageButton23 = new ImageButton();

        imageButton23.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.HiVoltAlert.Value"));

        imageButton23.Source = ImageSource.FromFile("ic_status_high_volt_alert");

        horizontalStackLayout1.Children.Add(imageButton23);

        var imageButton24 = new ImageButton();

        imageButton24.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.LoVoltAlert.Value"));

        imageButton24.Source = ImageSource.FromFile("ic_status_low_volt_alert");

        horizontalStackLayout1.Children.Add(imageButton24);

        var imageButton25 = new ImageButton();

        imageButton25.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusIconsViewModel.StatusModel.SupervisorAccLoVoltAlert.Value"));

        imageButton25.Source = ImageSource.FromFile("ic_status_low_supervisor_volt");

        horizontalStackLayout1.Children.Add(imageButton25);

        scrollView1.Content = horizontalStackLayout1;

        StatusIcons.Children.Add(scrollView1);
    }
    }
}
