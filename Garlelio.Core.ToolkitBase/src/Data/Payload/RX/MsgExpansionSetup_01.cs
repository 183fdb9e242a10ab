namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;

    using Garlelio.Core.ToolkitBase.Data.Types.Enums;

    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Represents the message by which the <see cref="IEventExtension01"/>
    /// metrics and aggregations are perpetuated by the device to the endpoint
    /// via a telemetry connection.
    /// </summary>
    /// <exclude/>
    public class MsgExpansionSetup_01
    {
        #region Fields

        /// <summary>
        /// The specification
        /// </summary>
        /// <summary-ja>仕様</summary-ja>
        internal const MsgTypes MsgType = MsgTypes.ExpanSetupInfo_01;
        /// <summary>
        /// Sixteen bytes: four relay bytes at 8 to 11, two input flags at 12 and 13, template and
        /// status mode at 14 and 15.
        /// </summary>
        internal const int MsgLength = 16;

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
                    // While refresh is disabled the frame is dropped silently, not queued; the
                    // data is lost until the next frame arrives.
                    return;
                }

                lock (setup.thisLock)
                {
                    // Raw bytes are cast to the enum without a range check, so an unknown value is
                    // stored as an undefined enum member.
                    setup.Relay1 = (RelayAssignments)buffer[8];
                    setup.Relay2 = (RelayAssignments)buffer[9];
                    setup.Relay3 = (RelayAssignments)buffer[10];
                    setup.Relay4 = (RelayAssignments)buffer[11];

                    // A non-zero byte reads as true.
                    bool in1 = BitConverter.ToBoolean(buffer, 12);
                    bool in2 = BitConverter.ToBoolean(buffer, 13);

                    // NEW ITEMS (Cannot get by legacy message, so set to defaults)
                    setup.ExtensionTemplate = (ExtensionTemplateOptions)buffer[14];
                    setup.NeoPixelExtStatusMode = (NeoPixelExtStatusModes)buffer[15];
                    // This format carries no setup version, so zero marks it as the legacy layout.
                    setup.SetupVers = 0; 
                    setup.CustomFeature1 = 0;
                    setup.CustomFeature2 = 0;
                    // Fields absent from this format get fixed defaults, overwriting whatever an
                    // earlier, richer frame had set.
                    setup.Output5 = RelayAssignments.CriticalPulseOff;
                    setup.Output6 = RelayAssignments.CriticalPulseOn;
                    setup.Output7 = RelayAssignments.None;
                    setup.Output8 = RelayAssignments.None;
                    setup.Output9 = RelayAssignments.None;
                    setup.Output10 = RelayAssignments.None;
                    // Each input is only on or off here: a set flag maps to a fixed option for
                    // that input.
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
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
