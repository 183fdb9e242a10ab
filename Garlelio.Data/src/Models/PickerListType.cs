/*
 * Names each field a picker dialog can set; the Description text on a member is the title shown
 * for that picker.
 */
using System.ComponentModel;

namespace Garlelio.Data.Models;

/// <summary>
/// The field a picker dialog sets; the description is the picker title and
/// PickerListTypeExtension.GetValues gives its options.
/// </summary>
public enum PickerListType
{
    /// <summary>
    /// Members carry implicit values 0 to 20 in declaration order, so inserting a member before
    /// others shifts the numeric value of every member after it.
    /// </summary>
    [Description("Battery Type")] BattType,
    [Description("Cell Monitor Type")] CellMonType,
    [Description("Bypass Extra Mode")] BypassExtraMode,
    [Description("CAN Bus Mode")] CanbusMode,
    [Description("Wi-Fi Broadcast Mode")] WifiBroadcastMode,
    [Description("MQTT Broadcast Mode")] MqttBroadcastMode,
    [Description("USB Broadcast Mode")] UsbBroadcastMode,
    [Description("Control Mode")] ControlMode,
    [Description("Cooling Control Mode")] ControlModeCool,
    [Description("Heating Control Mode")] ControlModeHeat,
    [Description("Remote Template")] RemoteTemplateOptions,
    [Description("Charging Mode")] ControlChargingMode,
    [Description("Discharging Mode")] ControlDischargingMode,
    /// <summary>
    /// The four SoC limit members differ only by their number, so each limit gets its own picker
    /// title.
    /// </summary>
    [Description("SoC Limit 1 Based On")] SocLimitBasedOnMode1,
    [Description("SoC Limit 2 Based On")] SocLimitBasedOnMode2,
    [Description("SoC Limit 3 Based On")] SocLimitBasedOnMode3,
    [Description("SoC Limit 4 Based On")] SocLimitBasedOnMode4,
    [Description("Scheduler Option")] SchedulerOption,
    [Description("Shunt Type")] ShuntType,
    [Description("Shunt Current Filter")] ShuntCurrentFilter,
    [Description("Shunt Voltage Filter")] ShuntVoltFilter
}
