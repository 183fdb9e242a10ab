/*
 * Reads one string from each of several generated resource classes and compares it with its
 * English text. Any class whose lookup fails or returns other text fails the test.
 */
using Garlelio.Core.ToolkitBase.Data.Localization;
using Garlelio.Localization;

namespace Garlelio.Core.ToolkitBase.Tests;

// Every resource class reads its strings from the embedded .resources its ResourceManager names.
public class ResourceTests
{
    [Fact]
    public void Resource_classes_return_their_text()
    {
        Assert.Equal("Message no USB connection", AppResources.Lbl_MessageNoUsbConnection);
        Assert.Equal("Control setup", AppResources.Configure_ControlSetup_Title);
        Assert.Equal("Invalid hub ID max value", ErrorResources.Error_InvalidHubIdMaxValue);
        Assert.Equal("Stage 15", WikiResources.Wizard_Stage15);
        Assert.Equal("Relay 1", SocLimitInfo.Relay1);
        Assert.Equal("Description of relay 1", SocLimitInfo.Relay1_Desc);
    }
}
