using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace BrilaRo.Views;

public partial class ConnectionSelectionPage : PageBase {
    public ConnectionSelectionPage() {
        // Loads the XAML, where card taps pass TransportModes.MQTT (web) or Wifi to
        // SelectConnectionModeCommand.
        InitializeComponent();
    }
}
