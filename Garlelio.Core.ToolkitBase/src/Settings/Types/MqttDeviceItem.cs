/*
 * Identifies one device for MQTT by serial number, system ID, name, cloud key and profile. It
 * offers the same ordering, comparison, difference-listing and copy helpers as the custom item
 * class. Unlike there, all five properties take part in the comparison, the difference list and
 * the copy, SerialNo included.
 */
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types;

[Serializable]
public class MqttDeviceItem : IComparable<IMqttDeviceItem>, IMqttDeviceItem
{
    [NonSerialized]
    internal readonly object thisLock = new();

    [DefaultValue(0)]
    [XmlElement("SN")]
    public uint SerialNo { get; set; }

    [DefaultValue(0)]
    [XmlElement("ID")]
    public ushort SystemID { get; set; }

    [DefaultValue("")]
    [XmlElement("Name")]
    public string SystemName { get; set; }

    [DefaultValue("")]
    [XmlElement("Key")]
    public string CloudKey { get; set; }

    /// <summary>
    /// Unlike in MqttCustomItem, MqttProfile is persisted here, under the element name Profile.
    /// </summary>
    [DefaultValue(MqttProfiles.Default)]
    [XmlElement("Profile")]
    public MqttProfiles MqttProfile { get; set; }

    /// <summary>
    /// Sorts ascending by SerialNo; a null p throws NullReferenceException.
    /// </summary>
    public int CompareTo(IMqttDeviceItem p)
    {
        return SerialNo.CompareTo(p.SerialNo);
    }

    /// <summary>
    /// Null and empty count as equal; any other strings are compared ordinally and
    /// case-sensitively.
    /// </summary>
    private static bool AreEqual(string a, string b)
    {
        return string.IsNullOrEmpty(a) ? string.IsNullOrEmpty(b) : string.Equals(a, b);
    }

    public bool EqualTo(IMqttDeviceItem target)
    {
        return EqualTo(target, this);
    }

    /// <summary>
    /// All five properties must match. For example, two items that differ only in SerialNo are not
    /// equal, while null and "" names are.
    /// </summary>
    public static bool EqualTo(IMqttDeviceItem target, IMqttDeviceItem source)
    {
        var isMatch = true;
        if (target.MqttProfile != source.MqttProfile
            || target.SerialNo != source.SerialNo || target.SystemID != source.SystemID
            || !AreEqual(target.SystemName, source.SystemName)
            || !AreEqual(target.CloudKey, source.CloudKey))
            isMatch = false;
        return isMatch;
    }

    /// <summary>
    /// Labels follow the order in which the properties are checked, and the trailing ", " is
    /// trimmed. If only SystemID and CloudKey differ, the result is "SystemID, CloudKey"; if
    /// nothing differs, it is "".
    /// </summary>
    public static string WhatIsDifferent(IMqttDeviceItem target, IMqttDeviceItem source)
    {
        var whats = new StringBuilder();
        if (source.MqttProfile != target.MqttProfile) whats.Append("MqttProfile, ");
        if (source.SerialNo != target.SerialNo) whats.Append("SerialNo, ");
        if (source.SystemID != target.SystemID) whats.Append("SystemID, ");
        if (!AreEqual(source.SystemName, target.SystemName)) whats.Append("SystemName, ");
        if (!AreEqual(source.CloudKey, target.CloudKey)) whats.Append("CloudKey, ");

        if (whats.Length > 2)
            whats.Length -= 2;
        return whats.ToString();
    }

    public void Copy(IMqttDeviceItem source)
    {
        Copy(this, source);
    }

    /// <summary>
    /// Copies all five properties, so EqualTo(target, source) holds afterwards for two
    /// MqttDeviceItem objects.
    /// </summary>
    public static void Copy(IMqttDeviceItem target, IMqttDeviceItem source)
    {
        target.CloudKey = source.CloudKey;
        target.SerialNo = source.SerialNo;
        target.SystemID = source.SystemID;
        target.SystemName = source.SystemName;
        target.MqttProfile = source.MqttProfile;
    }
}
