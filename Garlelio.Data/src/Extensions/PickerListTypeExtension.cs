/*
 * Maps each picker kind to the display strings of the enum behind it, so a picker control can be
 * filled with one call. The strings are the values of EnumHelper.ToDictionary for that enum type.
 * The SetValue extensions on the setup models pass a chosen string back to
 * EnumHelper.GetValueFromDescription for the same enum type. A new case here therefore needs a
 * matching case there.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using System;
using System.Linq;

namespace Garlelio.Data.Extensions
{
    public static class PickerListTypeExtension
    {
        /// <summary>
        /// Builds a new array on every call from the dictionary's Values, so a caller can change
        /// the array without affecting later calls. The order is the order in which the Values
        /// collection yields them.
        /// </summary>
        public static string[] GetValues(this PickerListType type)
        {
            switch (type)
            {
                case PickerListType.BattType:
                    return EnumHelper.ToDictionary<BattTypes>(typeof(BattTypes))
                        .Values.ToArray();

                case PickerListType.CellMonType:
                    return EnumHelper.ToDictionary<CellMonTypes>(typeof(CellMonTypes))
                        .Values.ToArray();

                case PickerListType.BypassExtraMode:
                    return EnumHelper.ToDictionary<BypassExtraModes>(typeof(BypassExtraModes))
                        .Values.ToArray();

                case PickerListType.CanbusMode:
                    return EnumHelper.ToDictionary<CanbusModes>(typeof(CanbusModes))
                        .Values.ToArray();

                case PickerListType.WifiBroadcastMode:
                    return EnumHelper.ToDictionary<WifiBroadcastModes>(typeof(WifiBroadcastModes))
                        .Values.ToArray();

                case PickerListType.MqttBroadcastMode:
                    return EnumHelper.ToDictionary<MqttBroadcastModes>(typeof(MqttBroadcastModes))
                        .Values.ToArray();

                // The USB broadcast picker is backed by UsbProtocolModes, not by an enum named for
                // broadcast modes, so changes to the USB list belong in that enum.
                case PickerListType.UsbBroadcastMode:
                    return EnumHelper.ToDictionary<UsbProtocolModes>(typeof(UsbProtocolModes))
                        .Values.ToArray();

                // Three picker kinds share one list: the cooling and heating pickers offer the
                // same ControlModes choices as the general control-mode picker.
                case PickerListType.ControlMode:
                case PickerListType.ControlModeCool:
                case PickerListType.ControlModeHeat:
                    return EnumHelper.ToDictionary<ControlModes>(typeof(ControlModes))
                        .Values.ToArray();

                case PickerListType.RemoteTemplateOptions:
                    return EnumHelper.ToDictionary<RemoteTemplateOptions>(typeof(RemoteTemplateOptions))
                        .Values.ToArray();

                case PickerListType.ControlChargingMode:
                    return EnumHelper.ToDictionary<ControlChargeModes>(typeof(ControlChargeModes))
                        .Values.ToArray();

                case PickerListType.ControlDischargingMode:
                    return EnumHelper.ToDictionary<ControlDischgModes>(typeof(ControlDischgModes))
                        .Values.ToArray();

                // All four SoC-limit pickers show the same SocLimitBasedOnModes list, so the slot
                // being edited is told apart only by the PickerListType, never by the strings.
                case PickerListType.SocLimitBasedOnMode1:
                case PickerListType.SocLimitBasedOnMode2:
                case PickerListType.SocLimitBasedOnMode3:
                case PickerListType.SocLimitBasedOnMode4:
                    return EnumHelper.ToDictionary<SocLimitBasedOnModes>(typeof(SocLimitBasedOnModes))
                        .Values.ToArray();

                case PickerListType.SchedulerOption:
                    return EnumHelper.ToDictionary<SchedulerOptionTypes>(typeof(SchedulerOptionTypes))
                        .Values.ToArray();

                case PickerListType.ShuntType:
                    return EnumHelper.ToDictionary<ShuntTypes>(typeof(ShuntTypes))
                        .Values.ToArray();

                case PickerListType.ShuntCurrentFilter:
                    return EnumHelper.ToDictionary<ShuntFilterAmpModes>(typeof(ShuntFilterAmpModes))
                        .Values.ToArray();

                case PickerListType.ShuntVoltFilter:
                    return EnumHelper.ToDictionary<ShuntFilterVoltModes>(typeof(ShuntFilterVoltModes))
                        .Values.ToArray();

                // Any picker kind without a case gets an empty array rather than null, so a bound
                // picker shows no choices instead of failing.
                default:
                    return Array.Empty<string>();
            }
        }
    }
}
