using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.EventArgs;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings.Types;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IMqttSetupManager : IMqttCustomItem, IMqttPropSetupSchema
    {
        /// <summary>
        /// Gets a boolean value indicating whether the specified serial number device exists on the MQTT list.
        /// </summary>
        /// <param name="serialNo">The serial number of the device to check against the device list.</param>
        bool ContainsDevice(uint serialNo);

        /// <summary>
        /// Gets a boolean value indicating whether the specified serial number device exists on the custom list.
        /// </summary>
        /// <param name="serialNo">The serial number of the device to check against the devices on custom list.</param>
        bool ContainsCustom(uint serialNo);

        /// <summary>
        /// Collects the specified serial number deivce on the MQTT list.
        /// </summary>
        /// <param name="serialNo">The serial number of the device to collect on the device list.</param>
        MqttDeviceItem CollectDevice(uint serialNo);

        /// <summary>
        /// Collects the specified serial number deivce on the custom list.
        /// </summary>
        /// <param name="serialNo">The serial number of the device to collect on the custom list.</param>
        MqttCustomItem CollectCustom(uint serialNo);

        /// <summary>
        /// Assign or update specified MQTT device to respective device list.
        /// </summary>
        /// <param name="device">The device item to add to respective device list.</param>
        void AddToList(IMqttDeviceItem device);

        /// <summary>
        /// Add a specified MQTT device to respective device list.
        /// </summary>
        /// <param name="serialNo">The serial number of the device to add to respective device list.</param>
        /// <param name="systemID">The systemID number of the device to add to respective device list.</param>
        /// <param name="sysName">The systemName of the device to add to respective device list.</param>
        /// <param name="cloudKey">The cloud key of the device to add to respective device list.</param>
        /// <param name="profile">The cloud profile of the device to add to respective device list.</param>
        void AddToList(uint serialNo, ushort systemID, string sysName, string cloudKey, MqttProfiles profile);

        /// <summary>
        /// Add a specified MQTT device to respective custom list.
        /// </summary>
        /// <param name="serialNo">The serial number of the device to add to respective custom list.</param>
        /// <param name="systemID">The systemID number of the device to add to respective custom list.</param>
        /// <param name="sysName">The systemName of the device to add to respective custom list.</param>
        /// <param name="cloudKey">The cloud key of the device to add to respective custom list.</param>
        /// <param name="custom">The custom property of the device to add to respective custom list.</param>
        void AddToList(uint serialNo, ushort systemID, string sysName, string cloudKey, IMqttCustomItem custom);

        /// <summary>
        /// Remove a specified MQTT device from respective device list.
        /// </summary>
        /// <param name="serialNo">The serial number of the device to remove from respective device list.</param>
        void RemoveFromList(uint serialNo);

        /// <summary>
        /// Remove all MQTT devices from respective device lists.
        /// </summary>
        void Clear();

        /// <summary>
        /// Assign or update MQTT device to respective device list.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Assign or update specified MQTT device to respective device list.
        /// </summary>
        /// <param name="serialNo">The serial number of the device to assign or update to respective device list.</param>
        void Refresh(uint serialNo);

        /// <summary>
        /// Preload MQTT device properties from respective properties template property.
        /// </summary>
        /// <param name="serialNo">The serial number of the device to look at.</param>
        /// <param name="profile">The cloud profile associated with the device.</param>
        void Preload(uint serialNo, MqttProfiles profile);

        /// <summary>
        /// Retrieves hardware MQTT property from settings of respective enum property.
        /// </summary>
        /// <param name="profile">The enum property value of <see cref="MqttProfiles"/>.</param>
        MqttPropSetupSchema HardwareMqttProp(MqttProfiles profile);

        /// <summary>
        /// Retrieves a pre-configured custom property.
        /// </summary>
        /// <param name="serialNo">The serial number of device that want and use the pre-configured custom property.</param>
        /// <param name="profile">The cloud profile associated with the known hardware.</param>
        MqttCustomItem PresetCustom(uint serialNo, MqttProfiles profile);

        /// <summary>
        /// Compute the checksum of provided MQTT custom item.
        /// </summary>
        /// <param name="item">The custom item to use.</param>
        void ComputeChecksum(IMqttCustomItem item);

        /// <summary>
        /// Gets or sets a value that represents the session ID, an SHA-256 digest, associated to a cloud brokers.
        /// </summary>
        string SessionID { get; set; }

        /// <summary>
        /// Gets or sets a value that indicate whether cloud communication is properly configured.
        /// </summary>
        bool IsConfigured { get; set; }

        /// <summary>
        /// Gets or sets the application identification.
        /// </summary>
        string AppId { get; set; }

        /// <summary>
        /// Gets or sets an IP address as text.
        /// </summary>
        string IpAdrText { get; set; }

        /// <summary>
        /// Gets or sets the Cloud Command Topic text.
        /// </summary>
        string TopicCmd { get; set; }

        /// <summary>
        /// Gets or sets the Cloud Data Topic text.
        /// </summary>
        string TopicData { get; set; }

        /// <summary>
        /// Gets or sets the Cloud Cache Topic text.
        /// </summary>
        string TopicDatCache { get; set; }

        /// <summary>
        /// Gets or sets the Cloud License Topic text.
        /// </summary>
        string TopicLicense { get; set; }
    }
}
