/*
 * Holds bindable, display-ready readings for cell, bypass, shunt, supply and power-control data,
 * filled from two sources. Map(DeviceEntity) stores the entity in Device and copies whichever
 * sections it carries, while Map(LiveDisplayStatusSchema) overwrites the live subset and decides
 * the power status. The schema path takes the shunt scales and limits from Device, so shunt texts
 * and the gauge only follow live data after an entity has been mapped. The entity path reads the
 * power status that the schema path last set to pick which amp readings to show. The gauge shifts
 * power by the discharge limit, and FormatGaugeValue shifts it back for labels.
 */
using System;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Localization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BrilaRo.Models;

public partial class DeviceDashboardModel : ObservableObject
{
    /// <summary>
    /// Stays "-" until a schema supplies a heartbeat time, and goes back to "-" when a later schema
    /// has none.
    /// </summary>
    [ObservableProperty]
    string _heartBeatRxTime = "-";

    [ObservableProperty]
    string _deviceTime = "-";

    [ObservableProperty]
    DisplayValueModel<decimal> _minCellVoltDisplayValue = new("F2", AppResources.Lbl_UnitVoltage);

    [ObservableProperty]
    DisplayValueModel<decimal> _maxCellVoltDisplayValue = new("F2", AppResources.Lbl_UnitVoltage);

    [ObservableProperty]
    DisplayValueModel<decimal> _avgCellVoltDisplayValue = new("F2", AppResources.Lbl_UnitVoltage);

    [ObservableProperty]
    DisplayValueModel<sbyte> _minCellTempDisplayValue = new("F0", AppResources.Lbl_UnitTemperatureCelsius);

    [ObservableProperty]
    DisplayValueModel<sbyte> _maxCellTempDisplayValue = new("F0", AppResources.Lbl_UnitTemperatureCelsius);

    [ObservableProperty]
    DisplayValueModel<sbyte> _avgCellTempDisplayValue = new("F0", AppResources.Lbl_UnitTemperatureCelsius);

    [ObservableProperty]
    byte _numOfCellsInBypass = default!;

    [ObservableProperty]
    DisplayValueModel<decimal> _minBypassTempDisplayValue = new("F0", AppResources.Lbl_UnitTemperatureCelsius);

    [ObservableProperty]
    DisplayValueModel<decimal> _maxBypassTempDisplayValue = new("F0", AppResources.Lbl_UnitTemperatureCelsius);

    [ObservableProperty]
    DisplayValueModel<decimal> _avgBypassTempDisplayValue = new("F0", AppResources.Lbl_UnitTemperatureCelsius);

    [ObservableProperty]
    DisplayValueModel<decimal> _bypassMaxSessionAhDisplayValue = new("F1", AppResources.Lbl_UnitCurrentMilliAmpereHour);

    [ObservableProperty]
    DisplayValueModel<decimal> _bypassMaxAmpDisplayValue = new("F2", AppResources.Lbl_UnitCurrentAmpere);

    [ObservableProperty]
    string _shuntVoltText = "0";

    [ObservableProperty]
    string _shuntAmpText = "0";

    [ObservableProperty]
    string _shuntPowerVAText = "0";

    [ObservableProperty]
    decimal _shuntPowerVA = default!;

    [ObservableProperty]
    DisplayValueModel<decimal> _shuntSocHiResDisplayValue = new("F1", "%");

    [ObservableProperty]
    DisplayValueModel<decimal> _voltSupplyDisplayValue = new("F1", AppResources.Lbl_UnitVoltage);

    /// <summary>
    /// Starts as zero formatted with a scale of 1, which is the same text the Off case writes
    /// later.
    /// </summary>
    [ObservableProperty]
    string _controlStatePowerActualAmpText = DataViewCalc.GetScaledValueText(0, 1);

    [ObservableProperty]
    string _controlStatePowerTargetAmpText = DataViewCalc.GetScaledValueText(0, 1);

    [ObservableProperty]
    string _controlStatePowerText;

    /// <summary>
    /// Set to true by the first schema Map and never cleared here; until then the entity Map labels
    /// power as off.
    /// </summary>
    [ObservableProperty]
    bool _hasFetchDevicePowerStatus;

    /// <summary>
    /// Written only by the schema Map; the entity Map reads it to choose between charge and
    /// discharge amp readings.
    /// </summary>
    [ObservableProperty]
    ControlStatePowerStatus _devicePowerStatus;

    /// <summary>
    /// Gauge range and position, both offset so that full discharge sits at zero.
    /// </summary>
    [ObservableProperty]
    double _gaugeShuntPowerVAMax;

    [ObservableProperty]
    double _gaugeShuntPowerVA;

    public DeviceEntity? Device { get; private set; }

    /// <summary>
    /// A null entity returns before Device is replaced, and a missing section leaves its properties
    /// showing earlier values.
    /// </summary>
    public void Map(DeviceEntity? e)
    {
        if (e is null)
        {
            return;
        }

        Device = e;

        // Cell Stats
        if (e.CellStats is not null)
        {
            DeviceCellStatsEntity stats = e.CellStats;
            MinCellVoltDisplayValue.Value = stats.MinCellVolt;
            MaxCellVoltDisplayValue.Value = stats.MaxCellVolt;
            AvgCellVoltDisplayValue.Value = stats.AvgCellVolt;

            MinCellTempDisplayValue.Value = stats.MinCellTemp;
            MaxCellTempDisplayValue.Value = stats.MaxCellTemp;
            AvgCellTempDisplayValue.Value = stats.AvgCellTemp;

            MinBypassTempDisplayValue.Value = stats.MinBypassTemp;
            MaxBypassTempDisplayValue.Value = stats.MaxBypassTemp;
            // A midpoint of the minimum and maximum rather than a reported average, e.g. 30 and 40
            // give 35.
            AvgBypassTempDisplayValue.Value = (stats.MinBypassTemp + stats.MaxBypassTemp) / 2;
            BypassMaxSessionAhDisplayValue.Value = stats.MaxBypassSession;
            BypassMaxAmpDisplayValue.Value = stats.MaxBypassAmp;
        }

        // Shunt
        if (e.Shunt is not null)
        {
            DeviceShuntEntity shunt = e.Shunt;

            ShuntSocHiResDisplayValue.Value = shunt.SoC;
            ShuntVoltText = DataViewCalc.GetShuntVoltText(shunt.Volt, shunt.Scale16_volt);
            ShuntAmpText = DataViewCalc.GetShuntAmpText(shunt.Status, shunt.Amp, shunt.Scale16_amp);
            ShuntPowerVAText = DataViewCalc.GetShuntPowerText(shunt.PowerVA);
            ShuntPowerVA = shunt.PowerVA;

            decimal scale = shunt.Scale16_pw;

            // A zero scale is treated as 1, because decimal division by zero throws.
            if (scale == 0)
            {
                scale = 1;
            }

            // With Max16Pw_Charge 5, Max16Pw_Dischg 3 and scale 1, max is 8000 and the offset is
            // 3000, so a power of -3000 sits at 0 on the gauge, 0 sits at 3000 and +5000 sits at
            // 8000.
            decimal max = (shunt.Max16Pw_Charge + shunt.Max16Pw_Dischg) / scale * 1000;
            decimal value = shunt.PowerVA + ((shunt.Max16Pw_Dischg / scale) * 1000);

            GaugeShuntPowerVAMax = Convert.ToDouble(max);
            GaugeShuntPowerVA = Convert.ToDouble(value);
        }

        // System
        if (e.System is not null)
        {
            DeviceSystemEntity sys = e.System;

            VoltSupplyDisplayValue.Value = sys.SupplyVolt;
        }

        // Before any schema has arrived, the power label reads off whatever the entity holds.
        if (!HasFetchDevicePowerStatus)
        {
            ControlStatePowerText = AppResources.Title_PowerOff;
        }

        if (e is not null && e.ControlRemoteSetup is not null && e.ControlRemoteStatus is not null)
        {
            var setup = e.ControlRemoteSetup;
            var status = e.ControlRemoteStatus;

            // Any status other than these three leaves both amp texts as they were.
            switch (DevicePowerStatus)
            {
                case ControlStatePowerStatus.Charging:
                    // Charge readings use the charge scale and discharge readings use the
                    // discharge scale; they are not interchangeable.
                    ControlStatePowerActualAmpText = DataViewCalc.GetScaledValueText(status.Charge_ActualAmp, setup.Charge_Scale16_amp);
                    ControlStatePowerTargetAmpText = DataViewCalc.GetScaledValueText(status.Charge_TargetAmp, setup.Charge_Scale16_amp);
                    break;

                case ControlStatePowerStatus.Discharging:
                    ControlStatePowerActualAmpText = DataViewCalc.GetScaledValueText(status.Discharge_ActualAmp, setup.Discharge_Scale16_amp);
                    ControlStatePowerTargetAmpText = DataViewCalc.GetScaledValueText(status.Discharge_TargetAmp, setup.Discharge_Scale16_amp);
                    break;

                case ControlStatePowerStatus.Off:
                    ControlStatePowerActualAmpText = DataViewCalc.GetScaledValueText(0, 1);
                    ControlStatePowerTargetAmpText = DataViewCalc.GetScaledValueText(0, 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies a live status snapshot. It should follow the entity Map, because the shunt scales
    /// and limits come from Device.
    /// </summary>
    public void Map(Garlelio.Core.ToolkitBase.Data.Schema.LiveDisplayStatusSchema schema)
    {
        if (schema is null)
        {
            return;
        }

        HasFetchDevicePowerStatus = true;
        // HeartbeatRxTime is nullable and falls back to "-"; DeviceTime is printed as is.
        HeartBeatRxTime = schema.HeartbeatRxTime.HasValue ? schema.HeartbeatRxTime.ToString()! : "-";
        DeviceTime = schema.DeviceTime.ToString()!;
        MinCellVoltDisplayValue.Value = schema.MinCellVolt;
        MaxCellVoltDisplayValue.Value = schema.MaxCellVolt;
        AvgCellVoltDisplayValue.Value = schema.AvgCellVolt;
        MinCellTempDisplayValue.Value = schema.MinCellTemp;
        MaxCellTempDisplayValue.Value = schema.MaxCellTemp;
        AvgCellTempDisplayValue.Value = schema.AvgCellTemp;
        ShuntSocHiResDisplayValue.Value = schema.Shunt_SocHiRes;

        // Without a mapped shunt these texts and the gauge keep their previous values, since the
        // raw schema numbers cannot be scaled.
        if (Device?.Shunt is not null)
        {
            var shunt = Device.Shunt;

            ShuntAmpText = DataViewCalc.GetShuntAmpText(shunt.Status, schema.Shunt_Amp, shunt.Scale16_amp);
            ShuntVoltText = DataViewCalc.GetShuntVoltText(schema.Shunt_Volt, shunt.Scale16_volt);
            ShuntPowerVA = schema.Shunt_PowerVA;
            ShuntPowerVAText = DataViewCalc.GetShuntPowerText(schema.Shunt_PowerVA);

            decimal scale = shunt.Scale16_pw;

            if (scale == 0)
            {
                scale = 1;
            }

            decimal max = (shunt.Max16Pw_Charge + shunt.Max16Pw_Dischg) / scale * 1000;
            // Uses the same offset as the entity path, so gauge positions from both sources agree.
            decimal value = schema.Shunt_PowerVA + ((shunt.Max16Pw_Dischg / scale) * 1000);

            GaugeShuntPowerVAMax = Convert.ToDouble(max);
            GaugeShuntPowerVA = Convert.ToDouble(value);
        }

        // Charging wins when both flags are set; neither flag means Off.
        if (schema.Charge_IsOnState)
        {
            ControlStatePowerText = AppResources.Title_PowerCharging;
            DevicePowerStatus = ControlStatePowerStatus.Charging;
        }
        else if (schema.Dischg_IsOnState)
        {
            ControlStatePowerText = AppResources.Title_PowerDischarging;
            DevicePowerStatus = ControlStatePowerStatus.Discharging;
        }
        else
        {
            ControlStatePowerText = AppResources.Title_PowerOff;
            DevicePowerStatus = ControlStatePowerStatus.Off;
        }
    }

    /// <summary>
    /// Converts a gauge position back to a signed power label by removing the discharge offset, and
    /// passes the value through unchanged when no shunt is mapped.
    /// </summary>
    public string FormatGaugeValue(decimal value)
    {
        decimal next = value;

        if (Device?.Shunt is not null)
        {
            var shunt = Device.Shunt;
            decimal scale = shunt.Scale16_pw;

            if (scale == 0)
            {
                scale = 1;
            }

            // A position of 0 is first replaced by the offset so that it is labelled 0 rather than
            // the full negative discharge. With an offset of 3000, 0 gives 0 and 5000 gives 2000.
            if (value == 0)
            {
                value = (shunt.Max16Pw_Dischg / scale) * 1000;
            }

            next = value - ((shunt.Max16Pw_Dischg / scale) * 1000);
        }

        return DataViewCalc.GetShuntPowerText(next);
    }
}
