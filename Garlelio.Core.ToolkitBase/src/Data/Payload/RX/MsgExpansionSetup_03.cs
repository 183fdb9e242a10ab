namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;

    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Data.Types.Enums;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Represents the message by which the <see cref="IEventExtension03"/>
    /// metrics and aggregations are perpetuated by the device to the endpoint
    /// via a telemetry connection.
    /// </summary>
    /// <exclude/>
    public class MsgExpansionSetup_03
    {
        #region Fields

        /// <summary>
        /// The specification
        /// </summary>
        /// <summary-ja>仕様</summary-ja>
        internal const MsgTypes MsgType = MsgTypes.ExpanSetupInfo_03;
        /// <summary>
        /// Thirty-two bytes: setup version at 8, template 9, status mode 10, ten outputs 11 to 20,
        /// five inputs 21 to 25, two analog inputs, then two 2-byte features ending at 31.
        /// </summary>
        internal const int MsgLength = 32;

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
                    // The frame is dropped while refresh is disabled, leaving the edited values
                    // untouched.
                    return;
                }

                lock (setup.thisLock)
                {
                    // Enum bytes are cast without validation; out-of-range values pass through as
                    // undefined members.
                    setup.ExtensionTemplate = (ExtensionTemplateOptions)buffer[9];
                    setup.NeoPixelExtStatusMode = (NeoPixelExtStatusModes)buffer[10];
                    setup.Relay1 = (RelayAssignments)buffer[11];
                    setup.Relay2 = (RelayAssignments)buffer[12];
                    setup.Relay3 = (RelayAssignments)buffer[13];
                    setup.Relay4 = (RelayAssignments)buffer[14];
                    setup.Output5 = (RelayAssignments)buffer[15];
                    setup.Output6 = (RelayAssignments)buffer[16];
                    setup.Output7 = (RelayAssignments)buffer[17];
                    setup.Output8 = (RelayAssignments)buffer[18];
                    setup.Output9 = (RelayAssignments)buffer[19];
                    setup.Output10 = (RelayAssignments)buffer[20];
                    // Inputs here carry full option codes, not the on/off flags of the older
                    // formats.
                    setup.Input1 = (ExtensionInputOptions)buffer[21];
                    setup.Input2 = (ExtensionInputOptions)buffer[22];
                    setup.Input3 = (ExtensionInputOptions)buffer[23];
                    setup.Input4 = (ExtensionInputOptions)buffer[24];
                    setup.Input5 = (ExtensionInputOptions)buffer[25];
                    setup.InputAIN1 = buffer[26];
                    setup.InputAIN2 = buffer[27];
                    setup.CustomFeature1 = BitConverter.ToUInt16(buffer, 28);
                    setup.CustomFeature2 = BitConverter.ToUInt16(buffer, 30);

                    // Unavailable in this capture
                    setup.Input6 = ExtensionInputOptions.None;

                    // Collection tracking                
                    setup.CollectRxTime = DateTime.Now;

                    // Format change
                    setup.SetupVers = buffer[8];
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
