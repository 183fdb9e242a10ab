/*
 * Holds the device's time-sync setup: the HasWebSync and HasDST flags, the DisableSyncExtRtc and
 * DisableSyncToolkit switches, area and location IDs, a TzRule string and a server name. Setters
 * route through SetField from SchemaNotify, apart from DisableRefresh.
 */
using Garlelio.Core.ToolkitBase.Extensions;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class TimeSyncSetupSchema : SchemaNotify, Interfaces.ITimeSyncSetupSchema, Interfaces.ISetupSchema
    {
        public readonly object thisLock = new();
        private bool _hasWebSync;
        private bool _hasDST;
        private bool _disableSyncExtRtc;
        private bool _disableSyncToolkit;
        private ushort _areaID;
        private ushort _locationID;
        private string _tzRule = string.Empty;
        private string _server = string.Empty;
        /// <summary>
        /// new() on a ushort yields 0, the same as leaving the field unset.
        /// </summary>
        private ushort _setupVers = new();
        private DateTime _collectRxTime = DateTime.MinValue;

        /// <summary>
        /// Plain auto-property, so assigning it does not pass through SetField.
        /// </summary>
        public bool DisableRefresh { get; set; } = false;
        public bool HasWebSync { get => _hasWebSync; set => SetField(ref _hasWebSync, value); }
        public bool HasDST { get => _hasDST; set => SetField(ref _hasDST, value); }
        public bool DisableSyncExtRtc { get => _disableSyncExtRtc; set => SetField(ref _disableSyncExtRtc, value); }
        public bool DisableSyncToolkit { get => _disableSyncToolkit; set => SetField(ref _disableSyncToolkit, value); }
        public ushort AreaID { get => _areaID; set => SetField(ref _areaID, value); }
        public ushort LocationID { get => _locationID; set => SetField(ref _locationID, value); }
        public string TzRule { get => _tzRule; set => SetField(ref _tzRule, value); }
        public string Server { get => _server; set => SetField(ref _server, value); }
        public ushort SetupVers { get => _setupVers; set => SetField(ref _setupVers, value); }
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }
        /// <summary>
        /// Resets by copying a new default instance over this one, then forces CollectRxTime back
        /// to MinValue.
        /// </summary>
        public void Clear()
        {
            TimeSyncSetupSchema o_resetToDefault = new();
            this.Copy(o_resetToDefault);
            CollectRxTime = DateTime.MinValue;
        }
    }
}
