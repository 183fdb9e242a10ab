/*
 * Checks the data layer's lookup and mapping code without a device or a database. It covers the
 * country list service, the thermal model's mapping to and from its schema, the numpad limits per
 * field, and the alias between app numpad names and model names. Each test builds its own objects,
 * so the tests share no state.
 */
using System.Globalization;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Extensions;
using Garlelio.Data.Models;
using Garlelio.Data.Services;

namespace Garlelio.Data.Tests;

public class DataTests
{
    [Fact]
    public void Country_list_loads_every_iso_country()
    {
        var countries = new CountryService().GetCountryList();

        // 249 entries whose codes must be unique and be two upper-case letters; a duplicate or a
        // lower-case code fails the next two checks.
        Assert.Equal(249, countries.Count);
        Assert.Equal(countries.Count, countries.Select(c => c.Value).Distinct().Count());
        Assert.All(countries, c => Assert.Matches("^[A-Z]{2}$", c.Value));
        Assert.Equal("Australia", countries.Single(c => c.Value == "AU").Label);
    }

    [Fact]
    public void Thermal_setup_maps_from_and_back_to_its_schema()
    {
        var schema = new ControlThermalSetupSchema
        {
            ControlModeCool = ControlModes.Auto,
            HiCellTemp = 42,
            LoCellTempCutout = 37,
            LoCellTemp = 5,
            HiCellTempCutout = 10,
            MonitorInBypass = true,
            StartTimerIntervalCool = 30000,
            StopTimerIntervalHeat = 60500
        };
        var model = new ThermalControlModel();

        model.Map(schema);
        Assert.Equal(42m, model.HiCellTemp);
        // The gap values come from the cutout fields: LoCellTempCutout 37 arrives as
        // CoolLoCellTempGap 37, and HiCellTempCutout 10 as HeatHiCellTempGap 10.
        Assert.Equal(37m, model.CoolLoCellTempGap);
        Assert.Equal(10m, model.HeatHiCellTempGap);
        // The model holds the interval divided by 1000: 30000 in the schema becomes 30.
        Assert.Equal(30u, model.StartTimerIntervalCool);

        // With isEdit: true, mapping another schema leaves HiCellTemp at 42, so values already in
        // the model survive this mapping.
        model.Map(new ControlThermalSetupSchema { HiCellTemp = 50 }, isEdit: true);
        Assert.Equal(42m, model.HiCellTemp);

        var back = model.MapSchema();
        Assert.Equal(ControlModes.Auto, back.ControlModeCool);
        Assert.Equal((sbyte)42, back.HiCellTemp);
        Assert.Equal((sbyte)37, back.LoCellTempCutout);
        Assert.Equal((sbyte)10, back.HiCellTempCutout);
        Assert.True(back.MonitorInBypass);
        Assert.Equal(30000u, back.StartTimerIntervalCool);
        // The model keeps whole units of 1000, so 60500 comes back as 60000, while 30000 survives
        // the round trip unchanged.
        Assert.Equal(60000u, back.StopTimerIntervalHeat);
    }

    [Fact]
    public void Numpad_opens_with_the_field_limits()
    {
        var cellVolt = new NumpadParams(NumPadListType.HiCellVolt, NumberStyles.AllowDecimalPoint);
        // A tuple compares all three limits in one assertion; cell voltage accepts a decimal point
        // and steps by 0.05.
        Assert.Equal((0d, 5d, 0.05), (cellVolt.Minimum, cellVolt.Maximum, cellVolt.Step));

        var ambient = new NumpadParams(NumPadListType.AmbientTempHi);
        // Without a NumberStyles argument, the ambient field steps by 5 from -40 to 125.
        Assert.Equal((-40d, 125d, 5d), (ambient.Minimum, ambient.Maximum, ambient.Step));
    }

    [Fact]
    public void App_numpad_names_edit_the_same_field_as_the_model_names()
    {
        var remote = new RemoteCommsSetupModel();
        // The value is set under the app name RemoteCommChargerVoltMax and read under
        // ChargeNormVolt, so both names reach the same field; 58m comes back as the double 58.
        remote.SetValue(NumPadListType.RemoteCommChargerVoltMax, 58m);
        Assert.Equal(58d, remote.GetSetupModel(NumPadListType.ChargeNormVolt));
        Assert.Equal("Charger Normal Voltage (V)", NumPadListType.RemoteCommChargerVoltMax.GetDescription());
    }
}
