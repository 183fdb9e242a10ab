/*
 * Holds one custom MQTT connection setup with two parallel groups of connection fields, the
 * Tk-prefixed group and the plain group, plus a server, a CRC field and a cloud key. Static
 * helpers compare, list differences, print and copy those fields between any two IMqttCustomItem
 * values. The instance EqualTo and Copy forward to the static forms, with this as one side.
 * SerialNo, Checksum and MqttProfile take part in none of these helpers. SetupVers is copied but
 * never compared, listed or printed. Null and empty strings count as equal throughout.
 */
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types;

[Serializable]
public class MqttCustomItem : IComparable<IMqttCustomItem>, IMqttCustomItem, IMqttPropSetupSchema
{
    [NonSerialized]
    internal readonly object thisLock = new();

    /// <summary>
    /// The short XML element names (SN, CS, Vers, Host and so on) are what existing files contain,
    /// so changing one stops that value from loading.
    /// </summary>
    [DefaultValue(0)]
    [XmlElement("SN")]
    public uint SerialNo { get; set; }

    /// <summary>
    /// XmlIgnore keeps MqttProfile out of XML entirely, so its DefaultValue has no effect on
    /// output. After loading, it holds the enum's zero value.
    /// </summary>
    [XmlIgnore]
    [DefaultValue(MqttProfiles.Default)]
    public MqttProfiles MqttProfile { get; set; }

    [DefaultValue(0)]
    [XmlElement("CS")]
    public ushort Checksum { get; set; }

    [DefaultValue(0)]
    [XmlElement("Vers")]
    public ushort SetupVers { get; set; }

    [DefaultValue("")]
    [XmlElement("Host")]
    public string Server { get; set; }

    [DefaultValue(MqttSecureMethods.Default)]
    [XmlElement("TkSecure")]
    public MqttSecureMethods TkSecureMethod { get; set; }

    [DefaultValue(0)]
    [XmlElement("TkPort")]
    public ushort TkPort { get; set; }

    [DefaultValue(false)]
    [XmlElement("TkAutoCID")]
    public bool TkAutoClientID { get; set; }

    [DefaultValue("")]
    [XmlElement("TkCid")]
    public string TkClientID { get; set; }

    [DefaultValue("")]
    [XmlElement("TkUsr")]
    public string TkUser { get; set; }

    /// <summary>
    /// XmlIgnore keeps TkPassword out of XML reading and writing despite the element name given. An
    /// item loaded by XmlSerializer therefore has a null TkPassword.
    /// </summary>
    [XmlIgnore]
    [DefaultValue("")]
    [XmlElement("TkPwd")]
    public string TkPassword { get; set; }

    [DefaultValue(MqttSecureMethods.Default)]
    [XmlElement("Secure")]
    public MqttSecureMethods SecureMethod { get; set; }

    [DefaultValue(0)]
    public ushort Port { get; set; }

    [DefaultValue("")]
    [XmlElement("Cid")]
    public string ClientID { get; set; }

    [DefaultValue("")]
    [XmlElement("Usr")]
    public string User { get; set; }

    /// <summary>
    /// Password is also XmlIgnore and comes back null after an XmlSerializer load; PwdCrc16 below
    /// is written.
    /// </summary>
    [XmlIgnore]
    [DefaultValue("")]
    [XmlElement("Pwd")]
    public string Password { get; set; }

    [DefaultValue(0)]
    [XmlElement("PwdCrc")]
    public ushort PwdCrc16 { get; set; }

    [DefaultValue("")]
    public string CloudKey { get; set; }

    /// <summary>
    /// Orders items by SerialNo ascending, so sorting a list places the lowest serial number first.
    /// A null p throws NullReferenceException.
    /// </summary>
    public int CompareTo(IMqttCustomItem p)
    {
        return SerialNo.CompareTo(p.SerialNo);
    }

    /// <summary>
    /// A null or empty a matches only a null or empty b; otherwise the comparison is ordinal and
    /// case-sensitive. For example, (null, "") gives true, ("Host", "host") gives false, and ("x",
    /// null) gives false.
    /// </summary>
    private static bool AreEqual(string a, string b)
    {
        return string.IsNullOrEmpty(a) ? string.IsNullOrEmpty(b) : string.Equals(a, b);
    }

    /// <summary>
    /// Passes this as source. Every check in the static form is symmetric, so swapping the two
    /// sides gives the same result.
    /// </summary>
    public bool EqualTo(IMqttCustomItem target)
    {
        return EqualTo(target, this);
    }

    /// <summary>
    /// Compares the server, both connection groups, PwdCrc16 and CloudKey. Two items that differ
    /// only in SerialNo, Checksum, SetupVers or MqttProfile therefore count as equal.
    /// </summary>
    public static bool EqualTo(IMqttCustomItem target, IMqttCustomItem source)
    {
        var isMatch = true;
        if (!AreEqual(target.Server, source.Server)
            || target.TkSecureMethod != source.TkSecureMethod || target.TkPort != source.TkPort
            || target.TkAutoClientID != source.TkAutoClientID
            || !AreEqual(target.TkClientID, source.TkClientID) || !AreEqual(target.TkUser, source.TkUser)
            || !AreEqual(target.TkPassword, source.TkPassword)
            || target.SecureMethod != source.SecureMethod || target.Port != source.Port
            || !AreEqual(target.ClientID, source.ClientID) || !AreEqual(target.User, source.User)
            || !AreEqual(target.Password, source.Password)
            || target.PwdCrc16 != source.PwdCrc16
            || !AreEqual(target.CloudKey, source.CloudKey))
            isMatch = false;
        return isMatch;
    }

    /// <summary>
    /// Builds a comma-separated list of labels for the fields that EqualTo checks and that differ.
    /// Some labels follow the XML names, such as Host and TkSecure, and others follow the property
    /// names. If Port and User differ, each appends a label with ", ", and trimming the last two
    /// characters gives "Port, User". With no differences the builder is empty and "" is returned.
    /// </summary>
    public static string WhatIsDifferent(IMqttCustomItem target, IMqttCustomItem source)
    {
        var whats = new StringBuilder();
        if (!AreEqual(source.Server, target.Server)) whats.Append("Host, ");
        if (source.TkSecureMethod != target.TkSecureMethod) whats.Append("TkSecure, ");
        if (source.TkPort != target.TkPort) whats.Append("TkPort, ");
        if (source.TkAutoClientID != target.TkAutoClientID) whats.Append("TkAutoCID, ");
        if (!AreEqual(source.TkClientID, target.TkClientID)) whats.Append("TkClientID, ");
        if (!AreEqual(source.TkUser, target.TkUser)) whats.Append("TkUser, ");
        if (!AreEqual(source.TkPassword, target.TkPassword)) whats.Append("TkPassword, ");
        if (source.SecureMethod != target.SecureMethod) whats.Append("Secure, ");
        if (source.Port != target.Port) whats.Append("Port, ");
        if (!AreEqual(source.ClientID, target.ClientID)) whats.Append("ClientID, ");
        if (!AreEqual(source.User, target.User)) whats.Append("User, ");
        if (!AreEqual(source.Password, target.Password)) whats.Append("Password, ");
        if (source.PwdCrc16 != target.PwdCrc16) whats.Append("PasswordCrc, ");
        if (!AreEqual(source.CloudKey, target.CloudKey)) whats.Append("CloudKey, ");

        if (whats.Length > 2)
            whats.Length -= 2;
        return whats.ToString();
    }

    /// <summary>
    /// This is a static overload taking an item, not an override, so formatting an item directly
    /// still uses object.ToString. Enums are cast to byte and print as numbers, null strings print
    /// as nothing, and each line ends with a newline.
    /// </summary>
    public static string ToString(IMqttCustomItem source)
    {
        var str = new StringBuilder();
        str.AppendFormat("Host:{0}\n", source.Server);
        str.AppendFormat("TkSecurityMethod:{0}\n", (byte)source.TkSecureMethod);
        str.AppendFormat("TkPort:{0}\n", source.TkPort);
        str.AppendFormat("TkAutoCID:{0}\n", source.TkAutoClientID);
        str.AppendFormat("TkClientID:{0}\n", source.TkClientID);
        str.AppendFormat("TkUser:{0}\n", source.TkUser);
        str.AppendFormat("TkPassword:{0}\n", source.TkPassword);
        str.AppendFormat("SecurityMethod:{0}\n", (byte)source.SecureMethod);
        str.AppendFormat("Port:{0}\n", source.Port);
        str.AppendFormat("ClientID:{0}\n", source.ClientID);
        str.AppendFormat("User:{0}\n", source.User);
        str.AppendFormat("Password:{0}\n", source.Password);
        str.AppendFormat("PwdCrc:{0}\n", source.PwdCrc16);
        str.AppendFormat("CloudKey:{0}\n", source.CloudKey);

        return str.ToString();
    }

    public void Copy(IMqttCustomItem source)
    {
        Copy(this, source);
    }

    /// <summary>
    /// Copies every field that EqualTo compares plus SetupVers, so afterwards EqualTo(target,
    /// source) is true for two MqttCustomItem objects. The target's SerialNo, Checksum and
    /// MqttProfile are left unchanged, and strings are assigned by reference.
    /// </summary>
    public static void Copy(IMqttCustomItem target, IMqttCustomItem source)
    {
        target.Server = source.Server;
        target.TkSecureMethod = source.TkSecureMethod;
        target.TkPort = source.TkPort;
        target.TkAutoClientID = source.TkAutoClientID;
        target.TkClientID = source.TkClientID;
        target.TkUser = source.TkUser;
        target.TkPassword = source.TkPassword;
        target.SecureMethod = source.SecureMethod;
        target.Port = source.Port;
        target.ClientID = source.ClientID;
        target.User = source.User;
        target.Password = source.Password;
        target.PwdCrc16 = source.PwdCrc16;
        target.CloudKey = source.CloudKey;
        target.SetupVers = source.SetupVers;
    }
}
