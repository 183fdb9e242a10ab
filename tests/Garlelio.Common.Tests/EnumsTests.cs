/*
 * Checks that enum aliases agree. For each row of Pages, every name must parse to the same
 * MenuSubItemType value and carry the same Description text as the row's first name. That text
 * must not be empty, and no name from any other row may parse to the same value. The numpad test
 * checks that the ten digit names convert to 0 through 9, and that each group of alternative key
 * names shares one NumpadType value.
 */
using System.ComponentModel;
using System.Reflection;
using Garlelio.Common.Enums;

namespace Garlelio.Common.Tests;

public class EnumsTests
{
    // menu item name, then the router and page view model names for the same page
    private static readonly string[][] Pages =
    {
        new[] { "Device", "Dashboard" },
        new[] { "TelemetryVolt", "CellVoltages" },
        new[] { "TelemetryTemp", "CellTemperatures", "DeviceCellTempInfoPage" },
        new[] { "TelemetryBypass", "BypassConsumption" },
        new[] { "SystemHardware", "Status_System" },
        new[] { "CellMonHardware", "CellMonitorHardware", "ConfigCellMonHardware" },
        new[] { "ShuntHardware", "ConfigHardwareShunt" },
        new[] { "ExpansionHardware", "ExpansionsHardware", "ExpansionSetups" },
        new[] { "IntegrationHardware", "Integration" },
        new[] { "TimeSync", "MenuItem_TimeSync" },
        new[] { "DeviceSync", "MTT_DEVICE_SYNC" },
        new[] { "CriticalControl" },
        new[] { "ChargeControl", "ConfigControlCharge" },
        new[] { "DischargeControl" },
        new[] { "ThermalControl", "Config_ThermalControl" },
        new[] { "RemoteCommControl", "RemoteComms" },
        new[] { "SocLimitControl", "StateOfChargeControl", "ConfigControlSoCLimit" },
        new[] { "SchedulerControl", "Scheduler", "ControlSchedule" },
        new[] { "DataCache", "MTT_CACHE_DATA" },
        new[] { "TeamList", "RemoteDevices", "TeamScreen" },
        new[] { "UserPreferences", "Settings" },
    };

    /// <summary>
    /// Each row becomes the single argument of one test case, because MemberData needs one object
    /// array per case.
    /// </summary>
    public static IEnumerable<object[]> MenuPages => Pages.Select(p => new object[] { p });

    /// <summary>
    /// Returns null when the enum field has no Description attribute, so an alias without its own
    /// attribute fails the equality check in the loop below.
    /// </summary>
    private static string Description(FieldInfo field) => field.GetCustomAttribute<DescriptionAttribute>()?.Description;

    [Theory]
    [MemberData(nameof(MenuPages))]
    public void MenuItem_RouterAndPageNamesAreOneValueWithOneText(string[] names)
    {
        var menu = Enum.Parse<MenuSubItemType>(names[0]);
        var menuText = Description(typeof(MenuSubItemType).GetField(names[0]));
        Assert.False(string.IsNullOrEmpty(menuText));

        foreach (var name in names)
        {
            Assert.Equal(menu, Enum.Parse<MenuSubItemType>(name));
            Assert.Equal(menuText, Description(typeof(MenuSubItemType).GetField(name)));
        }

        // no other page shares the value
        var others = Pages.Where(r => r[0] != names[0]).SelectMany(r => r);
        // Comparing against every other row's names catches two pages that have been given the
        // same underlying value.
        Assert.DoesNotContain(menu, others.Select(n => Enum.Parse<MenuSubItemType>(n)));
    }

    [Fact]
    public void NumpadDigitsEqualTheirValuesAndDialogKeysMatchViewModelKeys()
    {
        for (var i = 0; i <= 9; i++)
            Assert.Equal(i, (int)Enum.Parse<NumpadType>(new[] { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" }[i]));

        // The equalities chain, so Separator, Decimal and Period are all one value. Likewise
        // Reset, Clear and ClearEntry are one value, and so are Accept, Done and Enter.
        Assert.Equal(NumpadType.Separator, NumpadType.Decimal);
        Assert.Equal(NumpadType.Decimal, NumpadType.Period);
        Assert.Equal(NumpadType.Reset, NumpadType.Clear);
        Assert.Equal(NumpadType.Clear, NumpadType.ClearEntry);
        Assert.Equal(NumpadType.Signed, NumpadType.Negative);
        Assert.Equal(NumpadType.Accept, NumpadType.Enter);
        Assert.Equal(NumpadType.Done, NumpadType.Enter);
        Assert.Equal(NumpadType.Up, NumpadType.Increment);
        Assert.Equal(NumpadType.Down, NumpadType.Decrement);
        Assert.Equal(NumpadType.Cancel, NumpadType.Esc);
    }
}
