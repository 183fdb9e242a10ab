/*
 * Holds a device's system setup: SysCode, SysName and AssetCode strings, system, preset and hub
 * IDs, serial number, hardware and firmware versions, the AllowTechAuth and AllowProgUpdate flags
 * for USB, Wi-Fi and MQTT, quick-session settings and Show flags. Nearly every property writes
 * through SetField inherited from SchemaNotify. The version formatters split a packed ushort into
 * a high-byte and a low-byte part. Clear resets every field by copying a freshly constructed
 * default instance onto this one.
 */
using Garlelio.Core.ToolkitBase.Extensions;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class SystemSetupSchema : SchemaNotify, Interfaces.ISystemSetupSchema, Interfaces.ISetupSchema
    {
        public readonly object thisLock = new();
        private string _sysCode = string.Empty;
        private string _sysName = string.Empty;
        private string _assetCode = string.Empty;
        private ushort _systemID;
        private ushort _presetID;
        private ushort _hubID;
        private ushort _hardwareVers;
        private uint _serialNo;
        private ushort _firmwareVers;
        private ushort _buildNo;
        private ushort _hwBatchNo;
        private bool _allowTechAuthUsb;
        private bool _allowTechAuthWifi;
        private bool _allowTechAuthMqtt;
        private bool _allowProgUpdateWifi;
        private bool _allowProgUpdateMqtt;
        private bool _allowQuickSession;
        private uint _quickSessionInterval;
        private bool _showScheduler;
        private bool _showStripCycle;
        private bool _showMqtt;
        private ushort _setupVers;
        /// <summary>
        /// Both collection timestamps start at DateTime.MinValue, the same value Clear restores.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;
        private DateTime _collectRxMisc = DateTime.MinValue;
        /// <summary>
        /// Plain auto-property: unlike the other members it does not go through SetField.
        /// </summary>
        public bool DisableRefresh { get; set; } = false;

        public ushort SystemID { get => _systemID; set => SetField(ref _systemID, value); }
        public string SysCode { get => _sysCode; set => SetField(ref _sysCode, value); }
        public string SysName { get => _sysName; set => SetField(ref _sysName, value); }
        public ushort PresetID { get => _presetID; set => SetField(ref _presetID, value); }
        public string AssetCode { get => _assetCode; set => SetField(ref _assetCode, value); }
        public ushort HubID { get => _hubID; set => SetField(ref _hubID, value); }
        public ushort HardwareVers { get => _hardwareVers; set => SetField(ref _hardwareVers, value); }
        public uint SerialNo { get => _serialNo; set => SetField(ref _serialNo, value); }
        public ushort FirmwareVers { get => _firmwareVers; set => SetField(ref _firmwareVers, value); }
        public ushort BuildNo { get => _buildNo; set => SetField(ref _buildNo, value); }
        public ushort HwBatchNo { get => _hwBatchNo; set => SetField(ref _hwBatchNo, value); }
        public bool AllowTechAuthUsb { get => _allowTechAuthUsb; set => SetField(ref _allowTechAuthUsb, value); }
        public bool AllowTechAuthWifi { get => _allowTechAuthWifi; set => SetField(ref _allowTechAuthWifi, value); }
        public bool AllowTechAuthMqtt { get => _allowTechAuthMqtt; set => SetField(ref _allowTechAuthMqtt, value); }
        public bool AllowProgUpdateWifi { get => _allowProgUpdateWifi; set => SetField(ref _allowProgUpdateWifi, value); }
        public bool AllowProgUpdateMqtt { get => _allowProgUpdateMqtt; set => SetField(ref _allowProgUpdateMqtt, value); }
        public bool AllowQuickSession { get => _allowQuickSession; set => SetField(ref _allowQuickSession, value); }
        public uint QuickSessionInterval { get => _quickSessionInterval; set => SetField(ref _quickSessionInterval, value); }
        public bool ShowScheduler { get => _showScheduler; set => SetField(ref _showScheduler, value); }
        public bool ShowStripCycle { get => _showStripCycle; set => SetField(ref _showStripCycle, value); }
        public bool ShowMqtt { get => _showMqtt; set => SetField(ref _showMqtt, value); }
        /// <summary>
        /// High byte is the major part, low byte the minor; the build number is appended only when
        /// requested and non-zero. Example: FirmwareVers 0x0203 with BuildNo 15 gives "2.3.15",
        /// with BuildNo 0 gives "2.3". The n0 format uses the current culture's group separator, so
        /// BuildNo 1234 can print as "1,234".
        /// </summary>
        public string FirmWareVersToString(bool ShowBuildNo = true)
        {
            if (ShowBuildNo && BuildNo != 0)
            {
                return $"{(FirmwareVers >> 8) & 0xFF:n0}.{FirmwareVers & 0xFF:n0}.{BuildNo:n0}";
            }
            else
            {
                // Calls the parameterless overload, which C# picks over this one when no argument
                // is given, so this does not recurse.
                return FirmWareVersToString();
            }
        }

        public string FirmWareVersToString() => $"{(FirmwareVers >> 8) & 0xFF:n0}.{FirmwareVers & 0xFF:n0}";

        /// <summary>
        /// Same layout as the firmware string: HardwareVers 0x0105 with HwBatchNo 7 gives "1.5.7";
        /// a zero batch number is dropped.
        /// </summary>
        public string HardwareVersToString(bool ShowHwBatchNo = true)
        {
            if (ShowHwBatchNo && HwBatchNo != 0)
            {
                return $"{(HardwareVers >> 8) & 0xFF:n0}.{HardwareVers & 0xFF:n0}.{HwBatchNo:n0}";
            }
            else
            {
                return HardwareVersToString();
            }
        }

        public string HardwareVersToString() => $"{(HardwareVers >> 8) & 0xFF:n0}.{HardwareVers & 0xFF:n0}";
        public ushort SetupVers { get => _setupVers; set => SetField(ref _setupVers, value); }
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }
        public DateTime CollectRxMisc { get => _collectRxMisc; set => SetField(ref _collectRxMisc, value); }

        /// <summary>
        /// Copy, from the Extensions namespace, transfers values from a new default instance; the
        /// two timestamps are then set explicitly so both end at MinValue whatever Copy transfers.
        /// </summary>
        public void Clear()
        {
            SystemSetupSchema o_resetToDefault = new();
            this.Copy(o_resetToDefault);
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
        }
    }
}
