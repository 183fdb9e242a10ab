/*
 * Static accessor methods let the page read and write fields of its view model and the view
 * model's IntegrationSetup without reflection. Each bound value has up to three kinds of helper: a
 * getter that returns the value plus a flag saying whether the path could be followed, a setter
 * that writes only when every object on the path exists, and one or more Part methods that return
 * each object along that path. The path is either the view model alone or the view model and then
 * IntegrationSetup. No state is kept here, since every method works only on the view model passed
 * in.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using BrilaRo.ViewModels.Configuration;
using CommunityToolkit.Mvvm.Input;

namespace BrilaRo.Views.Configuration;

public partial class IntegrationHardwarePage : PageBase
{
        /// <summary>
        /// Writes the text to IntegrationSetup only when both the view model and its setup exist. A
        /// null at either step makes the call do nothing, so a value typed before the setup is
        /// loaded is dropped rather than thrown on.
        /// </summary>
        private static void SetUsbRxUnknownTicks(IntegrationHardwarePageViewModel viewModel, string value)
        {
            // The null-conditional operator turns a missing view model into a null setup, so one
            // check below covers both cases.
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.UsbRxUnknownTicks = value;
            }
        }

        /// <summary>
        /// Returns the first object on the path, the view model itself.
        /// </summary>
        private static object UsbRxUnknownTicksViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        /// <summary>
        /// Returns the second object on the path, the setup. Unlike the getters, it reads through
        /// viewModel without a null check, so callers must pass a non-null view model.
        /// </summary>
        private static object UsbRxUnknownTicksSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }

        /// <summary>
        /// The bool in the tuple reports whether the value was reached. For example, a setup
        /// holding "12" yields ("12", true), while a null view model or a null setup yields (null,
        /// false).
        /// </summary>
        private static (string, bool) GetUsbRxErrorTicks(IntegrationHardwarePageViewModel viewModel)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                return (setup.UsbRxErrorTicks, true);
            }

            // The default tuple is (null, false), which lets a caller tell "path broken" apart
            // from a setup whose field is legitimately null.
            return default;
        }

        private static void SetUsbRxErrorTicks(IntegrationHardwarePageViewModel viewModel, string value)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.UsbRxErrorTicks = value;
            }
        }

        private static object UsbRxErrorTicksViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        private static object UsbRxErrorTicksSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }

        /// <summary>
        /// Same pattern as the string getters, but for a bool the failure result is (false, false).
        /// The second element, not the first, is what distinguishes a missing setup from ShowMqtt
        /// being off.
        /// </summary>
        private static (bool, bool) GetShowMqtt(IntegrationHardwarePageViewModel viewModel)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                return (setup.ShowMqtt, true);
            }

            return default;
        }

        private static void SetShowMqtt(IntegrationHardwarePageViewModel viewModel, bool value)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.ShowMqtt = value;
            }
        }

        private static object ShowMqttViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        private static object ShowMqttSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }

        /// <summary>
        /// Reads IsEdit directly from the view model, so only the view model needs to be non-null.
        /// There is a single Part method for it and no setup Part.
        /// </summary>
        private static (bool, bool) GetIsEdit(IntegrationHardwarePageViewModel viewModel)
        {
            if (viewModel != null)
            {
                return (viewModel.IsEdit, true);
            }

            return default;
        }

        /// <summary>
        /// A null view model makes the assignment a no-op instead of throwing.
        /// </summary>
        private static void SetIsEdit(IntegrationHardwarePageViewModel viewModel, bool value)
        {
            if (viewModel != null)
            {
                viewModel.IsEdit = value;
            }
        }

        private static object IsEditViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        private static (bool, bool) GetMqttTxBroadcast(IntegrationHardwarePageViewModel viewModel)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                return (setup.MqttTxBroadcast, true);
            }

            return default;
        }

        private static void SetMqttTxBroadcast(IntegrationHardwarePageViewModel viewModel, bool value)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.MqttTxBroadcast = value;
            }
        }

        private static object MqttTxBroadcastViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        private static object MqttTxBroadcastSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }

        /// <summary>
        /// Returns the view model's picker command together with true. With a null view model the
        /// result is (null, false), so nothing can be executed.
        /// </summary>
        private static (IRelayCommand<PickerListType>, bool) GetOpenPickerCommand(IntegrationHardwarePageViewModel viewModel)
        {
            if (viewModel != null)
            {
                return (viewModel.OpenPickerCommand, true);
            }

            return default;
        }

        /// <summary>
        /// The command sits directly on the view model, so this is the only object on its path.
        /// </summary>
        private static object OpenPickerCommandViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        /// <summary>
        /// Reads the same IsEdit property as GetIsEdit. Two separate bindings therefore share one
        /// source value, and a write through either setter is visible to both.
        /// </summary>
        private static (bool, bool) GetIsEditSecond(IntegrationHardwarePageViewModel viewModel)
        {
            if (viewModel != null)
            {
                return (viewModel.IsEdit, true);
            }

            return default;
        }

        /// <summary>
        /// Writes the same IsEdit flag as SetIsEdit, guarded the same way against a null view
        /// model.
        /// </summary>
        private static void SetIsEditSecond(IntegrationHardwarePageViewModel viewModel, bool value)
        {
            if (viewModel != null)
            {
                viewModel.IsEdit = value;
            }
        }

        private static object IsEditSecondViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        /// <summary>
        /// When the path is broken, the result pairs the enum's zero value with false. The enum
        /// value alone must not be read as a real mode unless the flag is true.
        /// </summary>
        private static (MqttBroadcastModes, bool) GetMqttBroadcastMode(IntegrationHardwarePageViewModel viewModel)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                return (setup.MqttBroadcastMode, true);
            }

            return default;
        }

        /// <summary>
        /// Stores the chosen MqttBroadcastModes value on the setup. Nothing is stored if the view
        /// model or the setup is null.
        /// </summary>
        private static void SetMqttBroadcastMode(IntegrationHardwarePageViewModel viewModel, MqttBroadcastModes value)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.MqttBroadcastMode = value;
            }
        }

        private static object MqttBroadcastModeViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        private static object MqttBroadcastModeSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }

        /// <summary>
        /// The MqttTx/MqttRx tick values are strings, so an unreachable setup returns (null, false)
        /// rather than a number.
        /// </summary>
        private static (string, bool) GetMqttTxTicks(IntegrationHardwarePageViewModel viewModel)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                return (setup.MqttTxTicks, true);
            }

            return default;
        }

        private static void SetMqttTxTicks(IntegrationHardwarePageViewModel viewModel, string value)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.MqttTxTicks = value;
            }
        }

        private static object MqttTxTicksViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        private static object MqttTxTicksSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }

        private static (string, bool) GetMqttRxTicks(IntegrationHardwarePageViewModel viewModel)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                return (setup.MqttRxTicks, true);
            }

            return default;
        }

        /// <summary>
        /// Any text is accepted here unchanged. Nothing in this method parses or range-checks it,
        /// so checking the value is left to whatever consumes IntegrationSetup.
        /// </summary>
        private static void SetMqttRxTicks(IntegrationHardwarePageViewModel viewModel, string value)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.MqttRxTicks = value;
            }
        }

        private static object MqttRxTicksViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        private static object MqttRxTicksSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }

        private static (string, bool) GetMqttRxUnknownTicks(IntegrationHardwarePageViewModel viewModel)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                return (setup.MqttRxUnknownTicks, true);
            }

            return default;
        }

        private static void SetMqttRxUnknownTicks(IntegrationHardwarePageViewModel viewModel, string value)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.MqttRxUnknownTicks = value;
            }
        }

        private static object MqttRxUnknownTicksViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        private static object MqttRxUnknownTicksSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }

        /// <summary>
        /// Follows the same two-step path and (value, true) / (null, false) result as the other
        /// tick getters.
        /// </summary>
        private static (string, bool) GetMqttRxErrorTicks(IntegrationHardwarePageViewModel viewModel)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                return (setup.MqttRxErrorTicks, true);
            }

            return default;
        }

        private static void SetMqttRxErrorTicks(IntegrationHardwarePageViewModel viewModel, string value)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.MqttRxErrorTicks = value;
            }
        }

        private static object MqttRxErrorTicksViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        private static object MqttRxErrorTicksSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }

        /// <summary>
        /// AuthRejects is read as a string like the tick fields. A missing setup gives (null,
        /// false).
        /// </summary>
        private static (string, bool) GetAuthRejects(IntegrationHardwarePageViewModel viewModel)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                return (setup.AuthRejects, true);
            }

            return default;
        }

        /// <summary>
        /// Writes AuthRejects only when the view model and its setup both exist. Otherwise the
        /// value is silently discarded.
        /// </summary>
        private static void SetAuthRejects(IntegrationHardwarePageViewModel viewModel, string value)
        {
            var setup = viewModel?.IntegrationSetup;
            if (setup != null)
            {
                setup.AuthRejects = value;
            }
        }

        private static object AuthRejectsViewModelPart(IntegrationHardwarePageViewModel viewModel) { return viewModel; }

        /// <summary>
        /// Returns the setup object for the AuthRejects path. Like the other setup Part methods, it
        /// assumes a non-null view model.
        /// </summary>
        private static object AuthRejectsSetupPart(IntegrationHardwarePageViewModel viewModel) { return viewModel.IntegrationSetup; }
}
