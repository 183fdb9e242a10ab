using System;
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Entities;
using Garlelio.Localization;
using ReactiveUI;

namespace Garlelio.Data.Models;

/// <summary>
/// The figures the device pages and the menu show for the current device: identity, cell and
/// bypass statistics, shunt state of charge and power, and the power states. Filled from the
/// stored device, the live data cache and the live display status.
/// </summary>
public class DeviceDisplayModel : ReactiveObject
{
    private int _id;
    private int _serialNumber;
    private string _systemName;
    private ControlStatePowerStatus _devicePowerStatus;
    private PlcPowerRates _dischargePowerRateState;
    private ushort _minCellVoltId;
    private ushort _maxCellVoltId;
    private ushort _minCellTempId;
    private ushort _maxCellTempId;
    private ushort _bypassMaxAmpId;
    private ushort _bypassMaxSessionAhId;
    private string _shuntPowerVaText = "0";
    private DateTime _cellNodeStatusRxTime;
    private DateTime _cellNodeBypassStatusRxTime;

    public int Id { get => _id; set => this.RaiseAndSetIfChanged(ref _id, value); }
    public int SerialNumber { get => _serialNumber; set => this.RaiseAndSetIfChanged(ref _serialNumber, value); }
    public string SystemName { get => _systemName; set => this.RaiseAndSetIfChanged(ref _systemName, value); }
    public ControlStatePowerStatus DevicePowerStatus { get => _devicePowerStatus; set => this.RaiseAndSetIfChanged(ref _devicePowerStatus, value); }
    public PlcPowerRates DischargePowerRateState { get => _dischargePowerRateState; set => this.RaiseAndSetIfChanged(ref _dischargePowerRateState, value); }

    public DisplayValueModel<decimal> MinCellVolt { get; } = new("F2", AppResources.Lbl_UnitVoltage);
    public DisplayValueModel<decimal> MaxCellVolt { get; } = new("F2", AppResources.Lbl_UnitVoltage);
    public DisplayValueModel<decimal> AvgCellVolt { get; } = new("F2", AppResources.Lbl_UnitVoltage);
    public DisplayValueModel<sbyte> MinCellTemp { get; } = new("F0", AppResources.Lbl_UnitTemperatureCelsius);
    public DisplayValueModel<sbyte> MaxCellTemp { get; } = new("F0", AppResources.Lbl_UnitTemperatureCelsius);
    public DisplayValueModel<sbyte> AvgCellTemp { get; } = new("F0", AppResources.Lbl_UnitTemperatureCelsius);
    public DisplayValueModel<decimal> AvgBypassTemp { get; } = new("F0", AppResources.Lbl_UnitTemperatureCelsius);
    public DisplayValueModel<decimal> BypassMaxAmp { get; } = new("F2", AppResources.Lbl_UnitCurrentAmpere);
    public DisplayValueModel<decimal> BypassMaxSessionAh { get; } = new("F1", AppResources.Lbl_UnitCurrentMilliAmpereHour);
    public DisplayValueModel<decimal> ShuntSocHiRes { get; } = new("F1", "%");

    public ushort MinCellVoltId { get => _minCellVoltId; set => this.RaiseAndSetIfChanged(ref _minCellVoltId, value); }
    public ushort MaxCellVoltId { get => _maxCellVoltId; set => this.RaiseAndSetIfChanged(ref _maxCellVoltId, value); }
    public ushort MinCellTempId { get => _minCellTempId; set => this.RaiseAndSetIfChanged(ref _minCellTempId, value); }
    public ushort MaxCellTempId { get => _maxCellTempId; set => this.RaiseAndSetIfChanged(ref _maxCellTempId, value); }
    public ushort BypassMaxAmpId { get => _bypassMaxAmpId; set => this.RaiseAndSetIfChanged(ref _bypassMaxAmpId, value); }
    public ushort BypassMaxSessionAhId { get => _bypassMaxSessionAhId; set => this.RaiseAndSetIfChanged(ref _bypassMaxSessionAhId, value); }
    public string ShuntPowerVaText { get => _shuntPowerVaText; set => this.RaiseAndSetIfChanged(ref _shuntPowerVaText, value); }
    public DateTime CellNodeStatusRxTime { get => _cellNodeStatusRxTime; set => this.RaiseAndSetIfChanged(ref _cellNodeStatusRxTime, value); }
    public DateTime CellNodeBypassStatusRxTime { get => _cellNodeBypassStatusRxTime; set => this.RaiseAndSetIfChanged(ref _cellNodeBypassStatusRxTime, value); }

    /// <summary>
    /// Takes the identity and the stored statistics of a device. A null device changes nothing.
    /// </summary>
    public void Map(DeviceEntity device)
    {
        if (device == null) return;

        Id = device.Id;
        SerialNumber = device.SerialNumber;
        SystemName = device.Name;

        if (device.CellStats != null)
        {
            var stats = device.CellStats;
            MinCellVolt.Value = stats.MinCellVolt;
            MaxCellVolt.Value = stats.MaxCellVolt;
            AvgCellVolt.Value = stats.AvgCellVolt;
            MinCellTemp.Value = stats.MinCellTemp;
            MaxCellTemp.Value = stats.MaxCellTemp;
            AvgCellTemp.Value = stats.AvgCellTemp;
            // The stats carry no average bypass temperature; the midpoint of min and max stands in.
            AvgBypassTemp.Value = (stats.MinBypassTemp + stats.MaxBypassTemp) / 2m;
            BypassMaxAmp.Value = stats.MaxBypassAmp;
            BypassMaxSessionAh.Value = stats.MaxBypassSession;
        }

        if (device.Shunt != null)
        {
            ShuntSocHiRes.Value = device.Shunt.SoC;
            ShuntPowerVaText = DataViewCalc.GetShuntPowerText(device.Shunt.PowerVA);
        }
    }

    /// <summary>
    /// Takes the live cell statistics (with the ids of the cells holding the extremes), shunt,
    /// discharge power state and cell node receive times from the data cache.
    /// </summary>
    public void Map(IDataCache data)
    {
        if (data == null) return;

        var stats = data.LiveCellStats;
        MinCellVolt.Value = stats.MinCellVolt;
        MaxCellVolt.Value = stats.MaxCellVolt;
        AvgCellVolt.Value = stats.AvgCellVolt;
        MinCellVoltId = stats.MinCellVolt_ID;
        MaxCellVoltId = stats.MaxCellVolt_ID;
        MinCellTemp.Value = stats.MinCellTemp;
        MaxCellTemp.Value = stats.MaxCellTemp;
        AvgCellTemp.Value = stats.AvgCellTemp;
        MinCellTempId = stats.MinCellTemp_ID;
        MaxCellTempId = stats.MaxCellTemp_ID;
        AvgBypassTemp.Value = (stats.MinBypassTemp + stats.MaxBypassTemp) / 2m;
        BypassMaxAmp.Value = stats.MaxBypassAmp;
        // The bypass current follows the PWM duty, so the cell with the highest PWM has the highest current.
        BypassMaxAmpId = stats.MaxBypassPWM_ID;
        BypassMaxSessionAh.Value = stats.MaxBypassSession;
        BypassMaxSessionAhId = stats.MaxBypassSession_ID;

        ShuntSocHiRes.Value = data.ShuntStatus.SoC;
        ShuntPowerVaText = data.GetShuntPowerText();
        DischargePowerRateState = data.ControlDischargeStatus.PowerRateState;
        CellNodeStatusRxTime = data.CellNodeStatus.CollectRxTime1;
        CellNodeBypassStatusRxTime = data.CellNodeStatus.CollectRxTime3;
    }

    /// <summary>
    /// Takes the live display status: cell figures, shunt and whether the device is charging,
    /// discharging or neither. A null status changes nothing.
    /// </summary>
    public void Map(LiveDisplayStatusSchema status)
    {
        if (status == null) return;

        MinCellVolt.Value = status.MinCellVolt;
        MaxCellVolt.Value = status.MaxCellVolt;
        AvgCellVolt.Value = status.AvgCellVolt;
        MinCellTemp.Value = status.MinCellTemp;
        MaxCellTemp.Value = status.MaxCellTemp;
        AvgCellTemp.Value = status.AvgCellTemp;
        ShuntSocHiRes.Value = status.Shunt_SocHiRes;
        ShuntPowerVaText = DataViewCalc.GetShuntPowerText(status.Shunt_PowerVA);

        DevicePowerStatus = status.Charge_IsOnState ? ControlStatePowerStatus.Charging
            : status.Dischg_IsOnState ? ControlStatePowerStatus.Discharging
            : ControlStatePowerStatus.Off;
    }
}
