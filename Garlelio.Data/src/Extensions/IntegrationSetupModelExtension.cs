/*
 * Maps picker text and numpad numbers onto the CAN bus, Wi-Fi, USB and MQTT settings of an
 * IntegrationSetupModel. It reads the three CAN bus addresses back as double. Picker text becomes
 * an enum value through its description, and numeric entries are narrowed to uint before they are
 * stored.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions;

/// <summary>
/// Extension helper class to set or get values from <see cref="IntegrationSetupModel"/>
/// </summary>
public static class IntegrationSetupModelExtension
{
    public static void SetValue(this IntegrationSetupModel setup, PickerListType type, string value)
    {
        // Null or empty text leaves every mode unchanged; picker types without a case are ignored.
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        switch (type)
        {
            case PickerListType.CanbusMode:
                setup.CanbusMode = EnumHelper.GetValueFromDescription<CanbusModes>(value);
                break;

            case PickerListType.WifiBroadcastMode:
                setup.WifiBroadcastMode = EnumHelper.GetValueFromDescription<WifiBroadcastModes>(value);
                break;

            case PickerListType.UsbBroadcastMode:
                // The USB broadcast picker type writes the USB protocol mode.
                setup.UsbProtocolMode = EnumHelper.GetValueFromDescription<UsbProtocolModes>(value);
                break;
            case PickerListType.MqttBroadcastMode:
                setup.MqttBroadcastMode = EnumHelper.GetValueFromDescription<MqttBroadcastModes>(value);
                break;
        }
    }

    public static void SetValue(this IntegrationSetupModel setup, NumPadListType type, decimal value)
    {
        switch (type)
        {
            case NumPadListType.BaseAddress:
                // The conversion from decimal drops any fraction and throws OverflowException
                // outside 0..uint.MaxValue. AdjustLimits gives all three address types exactly
                // that range in steps of 1.
                setup.CanbusBaseAddr = (uint)value;
                break;

            case NumPadListType.RemoteAddress:
                setup.CanbusRemoteAddr = (uint)value;
                break;

            case NumPadListType.GroupAddress:
                setup.CanbusGroupAddr = (uint)value;
                break;
        }
    }

    public static double GetSetupModel(this IntegrationSetupModel setup, NumPadListType type)
    {
        // A uint converts to double exactly, so an address such as 4294967295 reads back
        // unchanged; any other type returns 0.
        return type switch
        {
            NumPadListType.BaseAddress => setup.CanbusBaseAddr,
            NumPadListType.GroupAddress => setup.CanbusGroupAddr,
            NumPadListType.RemoteAddress => setup.CanbusRemoteAddr,
            _ => 0,
        };
    }
}
