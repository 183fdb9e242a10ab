/*
 * Stores the expansion setup: two ushort custom feature values, a template choice and a NeoPixel
 * status mode, a RelayAssignments entry for each relay and output, an ExtensionInputOptions entry
 * for each of six inputs, two analog input values and a setup version.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IExpansionSetupSchema
    {
        ushort CustomFeature1 { get; set; }
        ushort CustomFeature2 { get; set; }

        ExtensionTemplateOptions ExtensionTemplate { get; set; }
        NeoPixelExtStatusModes NeoPixelExtStatusMode { get; set; }

        RelayAssignments Relay1 { get; set; }
        RelayAssignments Relay2 { get; set; }
        RelayAssignments Relay3 { get; set; }
        RelayAssignments Relay4 { get; set; }

        /// <summary>
        /// Output numbering starts at 5, after the four relays. Relay1–Relay4 and Output5–Output10
        /// together give ten channels, all typed RelayAssignments.
        /// </summary>
        RelayAssignments Output5 { get; set; }
        RelayAssignments Output6 { get; set; }
        RelayAssignments Output7 { get; set; }
        RelayAssignments Output8 { get; set; }
        RelayAssignments Output9 { get; set; }
        RelayAssignments Output10 { get; set; }

        ExtensionInputOptions Input1 { get; set; }
        ExtensionInputOptions Input2 { get; set; }
        ExtensionInputOptions Input3 { get; set; }
        ExtensionInputOptions Input4 { get; set; }
        ExtensionInputOptions Input5 { get; set; }
        ExtensionInputOptions Input6 { get; set; }

        ushort InputAIN1 { get; set; }
        ushort InputAIN2 { get; set; }

        ushort SetupVers { get; set; }

    }
}
