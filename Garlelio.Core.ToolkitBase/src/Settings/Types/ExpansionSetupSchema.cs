/*
 * Holds one expansion setup as plain properties: ten output assignments, six option inputs, two
 * numeric inputs, a template choice and a status mode, plus a setup version. It has no behaviour
 * of its own. Values move in and out through the IExpansionSetupSchema interface and through
 * serializers, which read the attributes below.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types;

[Serializable]
public class ExpansionSetupSchema : IExpansionSetupSchema
{
    /// <summary>
    /// NonSerialized keeps this lock object out of formatter-based serialization. XmlSerializer
    /// writes only public members, so it stays out of XML as well.
    /// </summary>
    [NonSerialized]
    internal readonly object thisLock = new();

    /// <summary>
    /// DefaultValue does not set a starting value; it tells XmlSerializer which value to leave out
    /// of the output. A new instance starts at the CLR zero value here, and so does each enum
    /// property below.
    /// </summary>
    [DefaultValue(0)]
    public ushort SetupVers { get; set; }

    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Relay1 { get; set; }

    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Relay2 { get; set; }

    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Relay3 { get; set; }

    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Relay4 { get; set; }

    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Output5 { get; set; }

    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Output6 { get; set; }

    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Output7 { get; set; }

    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Output8 { get; set; }

    /// <summary>
    /// XmlElement names this element Out09 in XML. Renaming it would stop existing XML from loading
    /// into this property.
    /// </summary>
    [XmlElement("Out09")]
    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Output9 { get; set; }

    [XmlElement("Out10")]
    [DefaultValue(RelayAssignments.None)]
    public RelayAssignments Output10 { get; set; }

    [DefaultValue(ExtensionInputOptions.None)]
    public ExtensionInputOptions Input1 { get; set; }

    [DefaultValue(ExtensionInputOptions.None)]
    public ExtensionInputOptions Input2 { get; set; }

    [DefaultValue(ExtensionInputOptions.None)]
    public ExtensionInputOptions Input3 { get; set; }

    [DefaultValue(ExtensionInputOptions.None)]
    public ExtensionInputOptions Input4 { get; set; }

    [DefaultValue(ExtensionInputOptions.None)]
    public ExtensionInputOptions Input5 { get; set; }

    [DefaultValue(ExtensionInputOptions.None)]
    public ExtensionInputOptions Input6 { get; set; }

    [DefaultValue(0)]
    public ushort InputAIN1 { get; set; }

    [DefaultValue(0)]
    public ushort InputAIN2 { get; set; }

    [DefaultValue(ExtensionTemplateOptions.None)]
    public ExtensionTemplateOptions ExtensionTemplate { get; set; }

    [DefaultValue(NeoPixelExtStatusModes.None)]
    public NeoPixelExtStatusModes NeoPixelExtStatusMode { get; set; }

    [DefaultValue(0)]
    public ushort CustomFeature1 { get; set; }

    [DefaultValue(0)]
    public ushort CustomFeature2 { get; set; }
}
