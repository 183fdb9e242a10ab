/*
 * Holds the MQTT properties of the device being set up, as this item's own inherited fields, and
 * keeps the device and custom lists in the shared toolkit settings. Every lookup and change to
 * those lists holds the settings' Mqtt.thisLock, and every change that can alter them is followed
 * by a settings save made after the lock is released. AddToList inserts a new entry or updates the
 * existing one with the same serial number. Refresh and Preload overwrite this item with the
 * preset from PresetCustom, which returns either a stored custom entry or defaults built from
 * MqttConfig.
 */
using System.Linq;
using Garlelio.Core.Communication.MQTT.Interfaces;
using Garlelio.Core.ToolkitBase.API;
using Garlelio.Core.ToolkitBase.Constants;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings.Types;

namespace Garlelio.Core.Communication.MQTT
{
    /// <summary>
    /// The MQTT properties of the current device (this item) plus the device and custom lists kept
    /// in the toolkit settings (WatchMonToolkitSettings.Mqtt). The named profiles carry no hosts of
    /// their own, so every profile but Custom presets from MqttConfig.
    /// </summary>
    public class MqttSetupManager : MqttCustomItem, IMqttSetupManager
    {
        private readonly IWatchMonToolkitSettings _settings;
        /// <summary>
        /// Each list change ends with Save on this, so the settings file follows the in-memory
        /// lists.
        /// </summary>
        private readonly ISettingsManager _settingsManager;

        public MqttSetupManager(IWatchMonToolkitSettings settings, ISettingsManager settingsManager)
        {
            _settings = settings;
            _settingsManager = settingsManager;
        }

        public string SessionID { get; set; }
        public bool IsConfigured { get; set; }
        public string AppId { get; set; }
        public string IpAdrText { get; set; }
        /// <summary>
        /// MqttService.PublishCmd sends nothing while this is null or empty.
        /// </summary>
        public string TopicCmd { get; set; }
        public string TopicData { get; set; }
        public string TopicDatCache { get; set; }
        public string TopicLicense { get; set; }

        /// <summary>
        /// Read from the settings on every access rather than cached, so these always show the
        /// current lists.
        /// </summary>
        private System.Collections.Generic.List<MqttDeviceItem> Devices => _settings.Mqtt.DeviceList;
        private System.Collections.Generic.List<MqttCustomItem> Customs => _settings.Mqtt.CustomList;

        public bool ContainsDevice(uint serialNo) => CollectDevice(serialNo) != null;

        public bool ContainsCustom(uint serialNo) => CollectCustom(serialNo) != null;

        /// <summary>
        /// Returns the list entry itself or null; with duplicate serial numbers only the first
        /// entry is found.
        /// </summary>
        public MqttDeviceItem CollectDevice(uint serialNo)
        {
            lock (_settings.Mqtt.thisLock)
                return Devices.FirstOrDefault(x => x.SerialNo == serialNo);
        }

        public MqttCustomItem CollectCustom(uint serialNo)
        {
            lock (_settings.Mqtt.thisLock)
                return Customs.FirstOrDefault(x => x.SerialNo == serialNo);
        }

        /// <summary>
        /// Updates the first entry with the same serial number in place, or appends a new one;
        /// SerialNo is never rewritten. Save runs outside the lock.
        /// </summary>
        public void AddToList(IMqttDeviceItem device)
        {
            lock (_settings.Mqtt.thisLock)
            {
                var item = Devices.FirstOrDefault(x => x.SerialNo == device.SerialNo);
                if (item == null)
                {
                    item = new MqttDeviceItem { SerialNo = device.SerialNo };
                    Devices.Add(item);
                }
                item.SystemID = device.SystemID;
                item.SystemName = device.SystemName;
                item.CloudKey = device.CloudKey;
                item.MqttProfile = device.MqttProfile;
            }
            _settingsManager.Save();
        }

        public void AddToList(uint serialNo, ushort systemID, string sysName, string cloudKey, MqttProfiles profile)
        {
            AddToList(new MqttDeviceItem { SerialNo = serialNo, SystemID = systemID, SystemName = sysName, CloudKey = cloudKey, MqttProfile = profile });
        }

        /// <summary>
        /// Stores the custom item first and then writes the device entry with the Custom profile,
        /// so a later Refresh loads this custom item; the save happens in that inner AddToList call
        /// and covers both lists.
        /// </summary>
        public void AddToList(uint serialNo, ushort systemID, string sysName, string cloudKey, IMqttCustomItem custom)
        {
            lock (_settings.Mqtt.thisLock)
            {
                var item = Customs.FirstOrDefault(x => x.SerialNo == serialNo);
                if (item == null)
                {
                    item = new MqttCustomItem { SerialNo = serialNo };
                    Customs.Add(item);
                }
                item.Copy(custom);
                // Set after Copy, so the stored item ends up with the Custom profile and this
                // cloud key whatever the source held.
                item.MqttProfile = MqttProfiles.Custom;
                item.CloudKey = cloudKey;
                // Runs last so the checksums cover the profile and cloud key just set.
                ComputeChecksum(item);
            }
            AddToList(serialNo, systemID, sysName, cloudKey, MqttProfiles.Custom);
        }

        /// <summary>
        /// Removes every match from both lists and saves even when nothing matched.
        /// </summary>
        public void RemoveFromList(uint serialNo)
        {
            lock (_settings.Mqtt.thisLock)
            {
                Devices.RemoveAll(x => x.SerialNo == serialNo);
                Customs.RemoveAll(x => x.SerialNo == serialNo);
            }
            _settingsManager.Save();
        }

        public void Clear()
        {
            lock (_settings.Mqtt.thisLock)
            {
                Devices.Clear();
                Customs.Clear();
            }
            _settingsManager.Save();
        }

        /// <summary>
        /// Reloads for this item's own serial number.
        /// </summary>
        public void Refresh() => Refresh(SerialNo);

        /// <summary>
        /// Loads this item from the device's entry: its custom item, else the preset of its profile.
        /// </summary>
        public void Refresh(uint serialNo)
        {
            var device = CollectDevice(serialNo);
            // A serial number with no device entry loads the Default preset.
            Preload(serialNo, device?.MqttProfile ?? MqttProfiles.Default);
        }

        public void Preload(uint serialNo, MqttProfiles profile)
        {
            var preset = PresetCustom(serialNo, profile);
            // SerialNo, profile and Checksum are set again after Copy, so this item carries the
            // preset's values whatever Copy transfers.
            Copy(preset);
            SerialNo = serialNo;
            MqttProfile = preset.MqttProfile;
            Checksum = preset.Checksum;
            // Only an empty or null Server leaves the item unconfigured.
            IsConfigured = !string.IsNullOrEmpty(Server);
        }

        /// <summary>
        /// Built from the preset for this serial number and profile, not from this item's current
        /// fields, so edits made to this item that were not stored do not appear in the schema.
        /// </summary>
        public MqttPropSetupSchema HardwareMqttProp(MqttProfiles profile)
        {
            var preset = PresetCustom(SerialNo, profile);
            return new MqttPropSetupSchema
            {
                MqttProfile = preset.MqttProfile,
                SecureMethod = preset.SecureMethod,
                Port = preset.Port,
                Server = preset.Server,
                ClientID = preset.ClientID,
                User = preset.User,
                Password = preset.Password,
                PwdCrc16 = preset.PwdCrc16,
            };
        }

        /// <summary>
        /// For Custom with a stored entry, the live list entry itself is returned. Custom without
        /// one, and every other profile, get a new item filled from MqttConfig that keeps the
        /// requested profile. The device client ID is the decimal serial number, e.g. 12345 becomes
        /// "12345".
        /// </summary>
        public MqttCustomItem PresetCustom(uint serialNo, MqttProfiles profile)
        {
            if (profile == MqttProfiles.Custom)
            {
                var custom = CollectCustom(serialNo);
                if (custom != null)
                    return custom;
            }

            var item = new MqttCustomItem
            {
                SerialNo = serialNo,
                MqttProfile = profile,
                Server = MqttConfig.DefaultHostName,
                TkSecureMethod = MqttConfig.MqttMethod,
                TkPort = MqttConfig.Port,
                TkAutoClientID = true,
                TkUser = MqttConfig.User,
                TkPassword = MqttConfig.Password,
                SecureMethod = MqttConfig.MqttMethod,
                Port = MqttConfig.Port,
                ClientID = serialNo.ToString(),
                User = MqttConfig.User,
                Password = MqttConfig.Password,
            };
            // Gives the preset a PwdCrc16 and Checksum like a stored custom item has.
            ComputeChecksum(item);
            return item;
        }

        /// <summary>
        /// PwdCrc16 is the CRC of the device password; an item's Checksum covers every property.
        /// </summary>
        public void ComputeChecksum(IMqttCustomItem item)
        {
            // A null password is hashed as an empty string, so null and empty give the same CRC.
            item.PwdCrc16 = Crc16.ComputeChecksum(item.Password ?? string.Empty);
            // Only MqttCustomItem instances get a Checksum; other implementations get just
            // PwdCrc16.
            if (item is MqttCustomItem custom)
                custom.Checksum = Crc16.ComputeChecksum(ToString(item));
        }
    }
}
