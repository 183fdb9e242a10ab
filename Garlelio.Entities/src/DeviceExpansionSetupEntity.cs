/*
 * Holds expansion-board settings: a template choice, a NeoPixel status mode, a RelayAssignments
 * value for each of four relays and six outputs, an ExtensionInputOptions value for six inputs,
 * two ushort analog input values and two custom feature words.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Entities
{
    public class DeviceExpansionSetupEntity
    {
        public ExtensionTemplateOptions ExtensionTemplate { get; set; }
        public NeoPixelExtStatusModes NeoPixelExtStatusMode { get; set; }

        public RelayAssignments Relay1 { get; set; }
        public RelayAssignments Relay2 { get; set; }
        public RelayAssignments Relay3 { get; set; }
        public RelayAssignments Relay4 { get; set; }

        /// <summary>
        /// Numbering continues from the relays, so outputs start at 5 and relays plus outputs
        /// together cover slots 1 to 10.
        /// </summary>
        public RelayAssignments Output5 { get; set; }
        public RelayAssignments Output6 { get; set; }
        public RelayAssignments Output7 { get; set; }
        public RelayAssignments Output8 { get; set; }
        public RelayAssignments Output9 { get; set; }
        public RelayAssignments Output10 { get; set; }

        public ExtensionInputOptions Input1 { get; set; }
        public ExtensionInputOptions Input2 { get; set; }
        public ExtensionInputOptions Input3 { get; set; }
        public ExtensionInputOptions Input4 { get; set; }
        public ExtensionInputOptions Input5 { get; set; }
        public ExtensionInputOptions Input6 { get; set; }
        public ushort InputAIN1 { get; set; }
        public ushort InputAIN2 { get; set; }

        public ushort CustomFeature1 { get; set; }
        public ushort CustomFeature2 { get; set; }
    }
}
