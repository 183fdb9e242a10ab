namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;

    using Garlelio.Core.ToolkitBase.Data.Types.Enums;

    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Represents the message by which the <see cref="IEventExtension02"/>
    /// metrics and aggregations are perpetuated by the device to the endpoint
    /// via a telemetry connection.
    /// </summary>
    /// <exclude/>
    public class MsgExpansionSetup_02
    {
        #region Fields

        /// <summary>
        /// The specification
        /// </summary>
        /// <summary-ja>仕様</summary-ja>
        internal const MsgTypes MsgType = MsgTypes.ExpanSetupInfo_02;
        /// <summary>
        /// Seventeen bytes: the version 01 layout plus a setup version byte at offset 16.
        /// </summary>
        internal const int MsgLength = 17;

        #endregion

        /// <summary>
        /// Parses the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="data">The data.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length == MsgLength)
            {
                // Update
                ExpansionSetupSchema setup = data.ExpansionSetup;

                // For presentation, we want to avoid interruption to the GUI
                if (setup.DisableRefresh)
                {
                    // The frame is dropped while refresh is disabled, so the settings being edited
                    // are not overwritten.
                    return;
                }

                lock (setup.thisLock)
                {
                    setup.Relay1 = (RelayAssignments)buffer[8];
                    setup.Relay2 = (RelayAssignments)buffer[9];
                    setup.Relay3 = (RelayAssignments)buffer[10];
                    setup.Relay4 = (RelayAssignments)buffer[11];

                    bool in1 = BitConverter.ToBoolean(buffer, 12);
                    bool in2 = BitConverter.ToBoolean(buffer, 13);

                    // NEW ITEMS (Cannot get by legacy message, so set to defaults)
                    setup.ExtensionTemplate = (ExtensionTemplateOptions)buffer[14];
                    setup.NeoPixelExtStatusMode = (NeoPixelExtStatusModes)buffer[15];
                    setup.CustomFeature1 = 0;
                    setup.CustomFeature2 = 0;
                    // Outputs and inputs this format lacks are reset to fixed defaults on every
                    // frame.
                    setup.Output5 = RelayAssignments.CriticalPulseOff;
                    setup.Output6 = RelayAssignments.CriticalPulseOn;
                    setup.Output7 = RelayAssignments.None;
                    setup.Output8 = RelayAssignments.None;
                    setup.Output9 = RelayAssignments.None;
                    setup.Output10 = RelayAssignments.None;
                    setup.Input1 = in1 ? ExtensionInputOptions.RunIdleMode : ExtensionInputOptions.None;
                    setup.Input2 = in2 ? ExtensionInputOptions.ChargeNormalMode : ExtensionInputOptions.None;
                    setup.Input3 = ExtensionInputOptions.None;
                    setup.Input4 = ExtensionInputOptions.None;
                    setup.Input5 = ExtensionInputOptions.None;
                    setup.Input6 = ExtensionInputOptions.None;
                    setup.InputAIN1 = 0;
                    setup.InputAIN2 = 0;

                    // Collection tracking                
                    setup.CollectRxTime = DateTime.Now;

                    // Format change
                    setup.SetupVers = buffer[16];
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
