/*
 * Holds one MQTT connection setup with topic names as plain properties. Password and the four
 * topic strings are XmlIgnore, so XmlSerializer persists only the rest, PwdCrc16 and CloudKey
 * included, and leaves the ignored ones null after a load.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types;

[Serializable]
public class MqttPropSetupSchema : IMqttPropSetupSchema
{
    /// <summary>
    /// NonSerialized keeps the lock object out of formatter-based serialization, and XmlSerializer
    /// skips it as a non-public field.
    /// </summary>
    [NonSerialized]
    internal readonly object thisLock = new();

    [DefaultValue(0)]
    public ushort SetupVers { get; set; }

    [DefaultValue(MqttProfiles.Default)]
    public MqttProfiles MqttProfile { get; set; }

    [DefaultValue(MqttSecureMethods.Default)]
    public MqttSecureMethods SecureMethod { get; set; }

    [DefaultValue(0)]
    public ushort Port { get; set; }

    [DefaultValue("")]
    public string Server { get; set; }

    [DefaultValue("")]
    public string ClientID { get; set; }

    [DefaultValue("")]
    public string User { get; set; }

    /// <summary>
    /// Password is never written to or read from XML, so after a load it stays null until set.
    /// </summary>
    [XmlIgnore]
    [DefaultValue("")]
    public string Password { get; set; }

    [DefaultValue(0)]
    public ushort PwdCrc16 { get; set; }

    /// <summary>
    /// The four topic strings are XmlIgnore and start null on a new or loaded instance; their
    /// DefaultValue of "" is not applied.
    /// </summary>
    [XmlIgnore]
    [DefaultValue("")]
    public string TopicCmd { get; set; }

    [XmlIgnore]
    [DefaultValue("")]
    public string TopicData { get; set; }

    [XmlIgnore]
    [DefaultValue("")]
    public string TopicInfo { get; set; }

    [XmlIgnore]
    [DefaultValue("")]
    public string TopicTrace { get; set; }

    [DefaultValue("")]
    public string CloudKey { get; set; }
}
