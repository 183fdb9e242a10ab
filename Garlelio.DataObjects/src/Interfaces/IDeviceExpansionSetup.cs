/*
 * Declares expansion setup: a template option, a NeoPixel status mode, ten output assignments and
 * six input options. It also holds two ushort AIN input values and two ushort custom feature
 * values. Numbering runs on from the relays into the outputs, so Relay1 to Relay4 and Output5 to
 * Output10 together cover ten slots. All ten slots share the RelayAssignments enum.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceExpansionSetup
{
    ExtensionTemplateOptions ExtensionTemplate { get; set; }
    NeoPixelExtStatusModes NeoPixelExtStatusMode { get; set; }
    RelayAssignments Relay1 { get; set; }
    RelayAssignments Relay2 { get; set; }
    RelayAssignments Relay3 { get; set; }
    RelayAssignments Relay4 { get; set; }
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
    /// <summary>
    /// InputAIN1 and InputAIN2 also appear in IDeviceExpansionStatus with the same type. A class
    /// implementing both interfaces can satisfy each with a single property.
    /// </summary>
    ushort InputAIN1 { get; set; }
    ushort InputAIN2 { get; set; }
    ushort CustomFeature1 { get; set; }
    ushort CustomFeature2 { get; set; }
}
