/*
 * Stores a nested entity and a bool through PreferenceManager on a temp-file TestDatabase and
 * reads them back by key. It then checks that a removed key, an unknown key and a key set to null
 * each return the caller's default.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Entities;
using Garlelio.Managers;
using Garlelio.Repositories;

namespace Garlelio.Managers.Tests;

public class PreferenceManagerTests
{
    [Fact]
    public void EntityRoundTripsAndRemoveFallsBackToTheDefault()
    {
        var manager = new PreferenceManager(new PreferenceRepository(new TestDatabase()));
        var page = new CurrentPageInfoEntity
        {
            Page = "DeviceDashboardPage",
            CurrentConnection = TransportModes.MQTT,
            Misc = new MiscContextEntity { App = "and", IpAddress = "127.0.0.1" },
            DeviceEntity = new DeviceEntity { Id = 4321, Name = "Shed", SerialNumber = 98765 }
        };

        manager.Set("CurrentPageInfo", page);
        manager.Set("RememberLogin", true);
        // default for a class type is null; Get returns it after Remove.
        var read = manager.Get<CurrentPageInfoEntity>("CurrentPageInfo", default);

        Assert.Equal("DeviceDashboardPage", read.Page);
        Assert.Equal(TransportModes.MQTT, read.CurrentConnection);
        Assert.Equal("127.0.0.1", read.Misc.IpAddress);
        Assert.Equal(98765, read.DeviceEntity.SerialNumber);
        // Scalars round-trip too: the stored true wins over the false default.
        Assert.True(manager.Get("RememberLogin", false));

        manager.Remove("CurrentPageInfo");
        Assert.Null(manager.Get<CurrentPageInfoEntity>("CurrentPageInfo", default));
        // A key that was never set returns the given default, 7.
        Assert.Equal(7, manager.Get("MenuItemTypeValue", 7));
        // Storing null (a signed-out user id) also gives the default back.
        manager.Set("LoggedInUserId", "U1");
        manager.Set("LoggedInUserId", null);
        // Setting null after "U1" makes Get return the default, string.Empty here, not the old
        // value.
        Assert.Equal(string.Empty, manager.Get("LoggedInUserId", string.Empty));
    }
}
