/*
 * Keeps a shunt's accumulated-charge totals and its state-of-charge bookkeeping timestamps in one
 * object. Each property stores into a private field through the inherited SetField helper. The two
 * ShuntAcculmStruct values are different: they are bare public fields that callers read and write
 * directly. All properties carry XmlIgnore, so XmlSerializer sees only the unmarked public
 * writable members, which are DisableRefresh and the two accumulator fields. Clear resets the
 * object by passing a newly built instance to Copy and then setting both receive time tags to
 * DateTime.MinValue.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Struct;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class ShuntMetricsSchema : SchemaNotify, IShuntMetricsSchema
    {
        public bool DisableRefresh { get; set; }
        /// <summary>
        /// Public so that outside code can lock on it. No member of this class takes the lock, so
        /// property reads and writes here are not synchronized by themselves.
        /// </summary>
        public readonly object thisLock = new object();

        public ShuntMetricsSchema()
        {
            // Fields already hold their type's default before the constructor body runs, so these
            // two assignments change nothing.
            this.acculmNett = default;
            this.recentAcculmNett = default;
        }

        public void Clear()
        {
            // A fresh instance holds only the initializer values: TimeUtils.EpochValue for the
            // five timestamps below, DateTime.MinValue for the receive tags, and zero or false
            // elsewhere.
            var blank = new ShuntMetricsSchema();
            this.Copy(blank);
            // Set through the setters after Copy, so these two tags end at DateTime.MinValue
            // whatever Copy carries over.
            this.CollectRxTime = DateTime.MinValue;
            this.CollectRxMisc = DateTime.MinValue;
        }

        #region "Acculm Values"

        /// <summary>
        /// Writes to these plain fields bypass SetField. Because they lack XmlIgnore, XmlSerializer
        /// includes them.
        /// </summary>
        public ShuntAcculmStruct acculmNett;
        public ShuntAcculmStruct recentAcculmNett;

        /// <summary>
        /// These five use TimeUtils.EpochValue as their unset value, while the receive tags use
        /// DateTime.MinValue. A "never happened" check must compare against the sentinel of the
        /// matching group.
        /// </summary>
        private DateTime _lastTimeSocCountLo = TimeUtils.EpochValue;
        private DateTime _lastTimeSocCountHi = TimeUtils.EpochValue;
        private DateTime _lastTimeSocLoRecal = TimeUtils.EpochValue;
        private DateTime _lastTimeSocHiRecal = TimeUtils.EpochValue;
        private DateTime _lastTimeAcculmSave = TimeUtils.EpochValue;
        private ushort _shuntSocCycles;
        private bool _hasShuntSocCountLo;
        private bool _hasShuntSocCountHi;

        [XmlIgnore]
        public ushort ShuntSocCycles
        {
            get => _shuntSocCycles;
            set => SetField(ref _shuntSocCycles, value);
        }

        [XmlIgnore]
        public bool hasShuntSocCountLo
        {
            get => _hasShuntSocCountLo;
            set => SetField(ref _hasShuntSocCountLo, value);
        }

        [XmlIgnore]
        public bool hasShuntSocCountHi
        {
            get => _hasShuntSocCountHi;
            set => SetField(ref _hasShuntSocCountHi, value);
        }

        [XmlIgnore]
        public DateTime lastTimeSocCountLo
        {
            get => _lastTimeSocCountLo;
            set => SetField(ref _lastTimeSocCountLo, value);
        }

        [XmlIgnore]
        public DateTime lastTimeSocCountHi
        {
            get => _lastTimeSocCountHi;
            set => SetField(ref _lastTimeSocCountHi, value);
        }

        [XmlIgnore]
        public DateTime lastTimeSocLoRecal
        {
            get => _lastTimeSocLoRecal;
            set => SetField(ref _lastTimeSocLoRecal, value);
        }

        [XmlIgnore]
        public DateTime lastTimeSocHiRecal
        {
            get => _lastTimeSocHiRecal;
            set => SetField(ref _lastTimeSocHiRecal, value);
        }

        [XmlIgnore]
        public DateTime lastTimeAcculmSave
        {
            get => _lastTimeAcculmSave;
            set => SetField(ref _lastTimeAcculmSave, value);
        }

        #endregion "Acculm Values"

        #region "File Setup"

        private ushort _setupVers = 0;

        [XmlIgnore]
        public ushort SetupVers
        {
            get => _setupVers;
            set => SetField(ref _setupVers, value);
        }

        #endregion "File Setup"

        #region "Time Tags"

        private DateTime _collectRxTime = DateTime.MinValue;
        private DateTime _collectRxMisc = DateTime.MinValue;

        /// <summary>
        /// Last time when History Request is recieved.
        /// </summary>
        [XmlIgnore]
        public DateTime CollectRxTime
        {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }

        /// <summary>
        /// Last time the ShuntStatus message is recieved, by comparison the message contains number of A*h total.
        /// </summary>
        [XmlIgnore]
        public DateTime CollectRxMisc
        {
            get => _collectRxMisc;
            set => SetField(ref _collectRxMisc, value);
        }

        #endregion "Time Tags"
    }
}
