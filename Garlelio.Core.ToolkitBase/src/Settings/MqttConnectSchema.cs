/*
 * Holds MQTT device and custom entries as two lists. XmlSerializer writes them as Devices and
 * Custom elements, with each entry as an Item element.
 */
using System;
using System.Collections.Generic;
using Garlelio.Core.ToolkitBase.Settings.Types;

namespace Garlelio.Core.ToolkitBase.Settings;

[Serializable]
public class MqttConnectSchema {
	[System.Xml.Serialization.XmlArray("Devices"),
		System.Xml.Serialization.XmlArrayItem("Item")]
	public List<MqttDeviceItem> DeviceList { get; set; }

	[System.Xml.Serialization.XmlArray("Custom"),
		System.Xml.Serialization.XmlArrayItem("Item")]
	public List<MqttCustomItem> CustomList { get; set; }

	[NonSerialized]
	public readonly object thisLock = new Object ();

	/// <summary>
	/// The lists start empty, so callers can add entries to a new schema without checking for null.
	/// </summary>
	public MqttConnectSchema ()
	{
		DeviceList = new List<MqttDeviceItem> ();
		CustomList = new List<MqttCustomItem> ();
	}
}
