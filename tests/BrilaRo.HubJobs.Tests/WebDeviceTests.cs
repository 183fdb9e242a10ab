using System.Text;
using BrilaRo.ViewModels.Configuration;
using Garlelio.Common.Enums;
using static BrilaRo.HubJobs.Tests.AppFixture;

namespace BrilaRo.HubJobs.Tests;

/// <summary>A team device opened over the web, with the device stand-in joined to the hub.</summary>
[Collection("app")]
public class WebDeviceTests(AppFixture app)
{
    [Fact]
    public void A_device_opened_over_the_web_shows_its_figures_and_takes_a_setup_save()
    {
        app.RunHubDevice();
        try
        {
            var dashboard = OpenDevice(app.SignIn(), "123456");
            Until(() => dashboard.DeviceConnected && dashboard.DeviceDisplay.AvgCellVolt.Value > 3, 15, "the device's figures on the dashboard");

            var vm = Open<SystemHardwarePageViewModel>(MenuSubItemType.SystemHardware, v => v.SystemSetup.SysName == "Bench A");
            // The link's status icon shows connected once the app's watchdog has seen the hub link open.
            Until(() => Context.Broker.IsConnected, 15, "the MQTT link shows connected");
            Run(() => { vm.EditCommand.Execute(null); vm.SystemSetup.SysName = "Bench A2"; });
            SaveAndWait(vm);
            Assert.Equal("Bench A2", Encoding.ASCII.GetString(app.Device.Record(0x4A36), 22, 20).TrimEnd('\0'));
        }
        finally
        {
            app.StopDevice();
        }
    }
}
