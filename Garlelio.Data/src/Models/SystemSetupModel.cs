/*
 * Keeps the device's system setup record as bindable properties for the system hardware screen.
 * The record is read in through Map and written back out through MapSchema. Map copies it in two
 * groups. One is the technician permission and feature flags; the other is identity, version and
 * quick-session settings. Each group can be held back while the user edits it. The Wi-Fi update
 * visibility flag is driven separately by SetWifiUpdateVisibility and never travels in the record.
 * The IDataCache overload reads the cached record and also stamps its receive time.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Interfaces;
using ReactiveUI;

namespace Garlelio.Data.Models
{
    /// <summary>
    /// Model for the system hardware screen: identity, quick-session logging and the technician
    /// permission flags of the device's system setup record.
    /// </summary>
    public class SystemSetupModel : ReactiveObject, ISystemSetupSchema
    {
        /// <summary>
        /// Default DateTime is MinValue, which serves as the "not yet received" marker.
        /// </summary>
        private DateTime _setupRxTime;
        private bool _allowTechAuthUsb;
        private bool _allowTechAuthWifi;
        private bool _allowTechAuthMqtt;
        private bool _allowProgUpdateWifi;
        private bool _allowProgUpdateMqtt;
        private string _assetCode;
        /// <summary>
        /// Firmware, hardware, build and batch numbers are copied in with the identity group but
        /// are not user settings; MapSchema still returns them unchanged.
        /// </summary>
        private ushort _firmwareVers;
        private ushort _hardwareVers;
        private ushort _hubID;
        private ushort _presetID;
        private uint _serialNo;
        private ushort _buildNo;
        private ushort _hwBatchNo;
        private string _sysCode;
        private string _sysName;
        private ushort _systemID;
        private ushort _setupVers;
        private bool _allowQuickSession;
        /// <summary>
        /// Copied and sent back as a plain number; this model applies no unit or range to it.
        /// </summary>
        private uint _quickSessionInterval;
        private bool _showScheduler;
        private bool _showStripCycle;
        private bool _showMqtt;
        private bool _showWifiUpdate;

        /// <summary>
        /// Receive time of the system setup record; DateTime.MinValue until one has arrived.
        /// </summary>
        public DateTime SetupRxTime { get => _setupRxTime; set => this.RaiseAndSetIfChanged(ref _setupRxTime, value); }
        /// <summary>
        /// Permission flags for technician access and program updates per transport; they form the
        /// advanced-edit group with the three Show flags.
        /// </summary>
        public bool AllowTechAuthUsb { get => _allowTechAuthUsb; set => this.RaiseAndSetIfChanged(ref _allowTechAuthUsb, value); }
        public bool AllowTechAuthWifi { get => _allowTechAuthWifi; set => this.RaiseAndSetIfChanged(ref _allowTechAuthWifi, value); }
        public bool AllowTechAuthMqtt { get => _allowTechAuthMqtt; set => this.RaiseAndSetIfChanged(ref _allowTechAuthMqtt, value); }
        public bool AllowProgUpdateWifi { get => _allowProgUpdateWifi; set => this.RaiseAndSetIfChanged(ref _allowProgUpdateWifi, value); }
        public bool AllowProgUpdateMqtt { get => _allowProgUpdateMqtt; set => this.RaiseAndSetIfChanged(ref _allowProgUpdateMqtt, value); }
        public string AssetCode { get => _assetCode; set => this.RaiseAndSetIfChanged(ref _assetCode, value); }
        public ushort FirmwareVers { get => _firmwareVers; set => this.RaiseAndSetIfChanged(ref _firmwareVers, value); }
        public ushort HardwareVers { get => _hardwareVers; set => this.RaiseAndSetIfChanged(ref _hardwareVers, value); }
        public ushort HubID { get => _hubID; set => this.RaiseAndSetIfChanged(ref _hubID, value); }
        public ushort PresetID { get => _presetID; set => this.RaiseAndSetIfChanged(ref _presetID, value); }
        public uint SerialNo { get => _serialNo; set => this.RaiseAndSetIfChanged(ref _serialNo, value); }
        public ushort BuildNo { get => _buildNo; set => this.RaiseAndSetIfChanged(ref _buildNo, value); }
        public ushort HwBatchNo { get => _hwBatchNo; set => this.RaiseAndSetIfChanged(ref _hwBatchNo, value); }
        public string SysCode { get => _sysCode; set => this.RaiseAndSetIfChanged(ref _sysCode, value); }
        public string SysName { get => _sysName; set => this.RaiseAndSetIfChanged(ref _sysName, value); }
        public ushort SystemID { get => _systemID; set => this.RaiseAndSetIfChanged(ref _systemID, value); }
        public ushort SetupVers { get => _setupVers; set => this.RaiseAndSetIfChanged(ref _setupVers, value); }
        public bool AllowQuickSession { get => _allowQuickSession; set => this.RaiseAndSetIfChanged(ref _allowQuickSession, value); }
        public uint QuickSessionInterval { get => _quickSessionInterval; set => this.RaiseAndSetIfChanged(ref _quickSessionInterval, value); }
        public bool ShowScheduler { get => _showScheduler; set => this.RaiseAndSetIfChanged(ref _showScheduler, value); }
        public bool ShowStripCycle { get => _showStripCycle; set => this.RaiseAndSetIfChanged(ref _showStripCycle, value); }
        public bool ShowMqtt { get => _showMqtt; set => this.RaiseAndSetIfChanged(ref _showMqtt, value); }

        /// <summary>
        /// Changed only through SetWifiUpdateVisibility; Map and MapSchema leave it alone.
        /// </summary>
        public bool ShowWifiUpdate { get => _showWifiUpdate; private set => this.RaiseAndSetIfChanged(ref _showWifiUpdate, value); }

        /// <summary>
        /// Setting the same value again raises no notification, because the private setter goes
        /// through RaiseAndSetIfChanged.
        /// </summary>
        public void SetWifiUpdateVisibility(bool show)
        {
            this.ShowWifiUpdate = show;
        }

        /// <summary>
        /// Copies a system setup record into this model. A null record is ignored. isEdit keeps the
        /// identity and logging settings, isAdvancedEdit the technician permission flags, so values
        /// being edited are not overwritten by a fresh read.
        /// </summary>
        public void Map(SystemSetupSchema setup, bool isEdit = false, bool isAdvancedEdit = false)
        {
            // Returning first leaves every property as it was, so a missing record never blanks
            // the screen.
            if (setup == null) return;

            // When isAdvancedEdit is true the flags block is skipped, so toggles the user has
            // changed survive a refreshed read.
            if (!isAdvancedEdit)
            {
                this.AllowTechAuthUsb = setup.AllowTechAuthUsb;
                this.AllowTechAuthWifi = setup.AllowTechAuthWifi;
                this.AllowTechAuthMqtt = setup.AllowTechAuthMqtt;
                this.AllowProgUpdateWifi = setup.AllowProgUpdateWifi;
                this.AllowProgUpdateMqtt = setup.AllowProgUpdateMqtt;
                this.ShowScheduler = setup.ShowScheduler;
                this.ShowStripCycle = setup.ShowStripCycle;
                this.ShowMqtt = setup.ShowMqtt;
            }

            // Example: Map(setup, isEdit: true) copies only the flags above and keeps the edited
            // name, codes and session settings. Map(setup, true, true) copies nothing.
            if (!isEdit)
            {
                this.SystemID = setup.SystemID;
                this.HubID = setup.HubID;
                this.SysCode = setup.SysCode;
                this.SysName = setup.SysName;
                this.AssetCode = setup.AssetCode;
                this.PresetID = setup.PresetID;
                this.AllowQuickSession = setup.AllowQuickSession;
                this.QuickSessionInterval = setup.QuickSessionInterval;
                this.FirmwareVers = setup.FirmwareVers;
                this.HardwareVers = setup.HardwareVers;
                this.SerialNo = setup.SerialNo;
                this.BuildNo = setup.BuildNo;
                this.HwBatchNo = setup.HwBatchNo;
                this.SetupVers = setup.SetupVers;
            }
        }

        /// <summary>
        /// Maps the cached system setup and refreshes its receive time on every call.
        /// </summary>
        public void Map(IDataCache data, bool isEdit = false, bool isAdvancedEdit = false)
        {
            // The record is taken from the cache at call time, so a later cache update needs
            // another Map call.
            var setup = data.SystemSetup;
            this.Map(setup, isEdit, isAdvancedEdit);
            // Runs after the mapping and ignores isEdit, so the receive time follows the cache
            // even while fields are being edited.
            this.SetupRxTime = setup.CollectRxTime;
        }

        /// <summary>
        /// Builds a new system setup record from the current settings.
        /// </summary>
        public SystemSetupSchema MapSchema()
        {
            // A new object is built on each call, so changing the returned record does not touch
            // this model. ShowWifiUpdate has no slot in it.
            return new SystemSetupSchema()
            {
                SystemID = this.SystemID,
                HubID = this.HubID,
                SysCode = this.SysCode,
                SysName = this.SysName,
                AssetCode = this.AssetCode,
                PresetID = this.PresetID,
                AllowQuickSession = this.AllowQuickSession,
                QuickSessionInterval = this.QuickSessionInterval,
                FirmwareVers = this.FirmwareVers,
                HardwareVers = this.HardwareVers,
                SerialNo = this.SerialNo,
                BuildNo = this.BuildNo,
                HwBatchNo = this.HwBatchNo,
                SetupVers = this.SetupVers,
                AllowTechAuthUsb = this.AllowTechAuthUsb,
                AllowTechAuthWifi = this.AllowTechAuthWifi,
                AllowTechAuthMqtt = this.AllowTechAuthMqtt,
                AllowProgUpdateWifi = this.AllowProgUpdateWifi,
                AllowProgUpdateMqtt = this.AllowProgUpdateMqtt,
                ShowScheduler = this.ShowScheduler,
                ShowStripCycle = this.ShowStripCycle,
                ShowMqtt = this.ShowMqtt
            };
        }
    }
}
