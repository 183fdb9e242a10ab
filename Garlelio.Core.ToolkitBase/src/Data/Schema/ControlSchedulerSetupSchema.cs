/*
 * Holds a 168-byte weekly slot table, a master enable flag and a setup version, plus collection
 * timestamps. EqualTo compares the flag and the slots. Copy moves the flag, slots and version from
 * a source into a target. Clear copies from a newly built instance, which zeroes the table in
 * place.
 */
namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    using Garlelio.Core.Localization;
    using Garlelio.Core.ToolkitBase.Data.Localization;
    using Garlelio.Core.ToolkitBase.Interfaces;
    using System;
    using System.Text.Json.Serialization;

    /// <summary>
    /// Control(2.0) Scheduler Setup Class
    /// </summary>
    public class ControlSchedulerSetupSchema : SchemaNotify, IControlSchedulerSetupSchema, ISetupSchema
    {
        #region Fields
        public readonly object thisLock = new();
        /// <summary>
        /// One byte per hour of the week: 7 × 24 = 168. TimeSlots returns and replaces this array
        /// directly, bypassing SetField. An array of another length makes EqualTo return false, and
        /// one shorter than 168 makes Copy throw.
        /// </summary>
        public byte[] buffer = new byte[weeklyHrs];
        private bool _masterEnable;

        private const int weeklyHrs = 7 * 24;

        private ushort _setupVers;

        private DateTime _collectRxTime = DateTime.MinValue;

        private DateTime? _collectRxTime2 = null;
        #endregion Fields

        #region Properties

        /// <summary>
        /// module is polling status flag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool DisableRefresh { get; set; }

        [JsonPropertyName(nameof(SchedulerInfo.MasterEnable)), LString(typeof(SchedulerInfo), nameof(SchedulerInfo.MasterEnable), nameof(SchedulerInfo.MasterEnable_Desc))]
        public bool MasterEnable { get => _masterEnable; set => SetField(ref _masterEnable, value); }

        [JsonPropertyName(nameof(SchedulerInfo.TimeSlots)), LString(typeof(SchedulerInfo), nameof(SchedulerInfo.TimeSlots), nameof(SchedulerInfo.TimeSlots_Desc))]
        public byte[] TimeSlots { get => buffer; set => buffer = value; }

        [JsonPropertyName(nameof(SchedulerInfo.SetupVers)), LString(typeof(SchedulerInfo), nameof(SchedulerInfo.SetupVers), nameof(SchedulerInfo.SetupVers_Desc))]
        public ushort SetupVers { get => _setupVers; set => SetField(ref _setupVers, value); }

        [System.Xml.Serialization.XmlIgnore]
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }

        [System.Xml.Serialization.XmlIgnore]
        public DateTime? CollectRxTime2 { get => _collectRxTime2; set => SetField(ref _collectRxTime2, value); }

        #endregion Properties

        #region Method

        public bool EqualTo(IControlSchedulerSetupSchema source) => EqualTo(this, source);

        /// <summary>
        /// Returns false at once when the flags differ or either array is not exactly 168 long.
        /// Otherwise it scans the slots and stops at the first mismatch; for example, a difference
        /// at index 30 ends the loop after 31 comparisons. SetupVers and the timestamps are not
        /// compared.
        /// </summary>
        public bool EqualTo(IControlSchedulerSetupSchema target, IControlSchedulerSetupSchema source)
        {
            var rt = true;

            if (target.MasterEnable != source.MasterEnable || source.TimeSlots.Length != weeklyHrs || target.TimeSlots.Length != weeklyHrs)
            {
                rt = false;
            }
            else
            {
                for (int i = 0; i < weeklyHrs; i++)
                {
                    if (target.TimeSlots[i] != source.TimeSlots[i])
                    {
                        rt = false;
                        break;
                    }
                }
            }

            return rt;
        }

        public void Copy(IControlSchedulerSetupSchema source) => Copy(this, source);

        public static void Copy(IControlSchedulerSetupSchema target, IControlSchedulerSetupSchema source)
        {
            target.MasterEnable = source.MasterEnable;
            // Array.Copy writes into the target's existing array instead of swapping arrays, so
            // references to it held elsewhere see the new values.
            Array.Copy(source.TimeSlots, 0, target.TimeSlots, 0, weeklyHrs);
            target.SetupVers = source.SetupVers;
        }

        public void Clear()
        {
            // clean old data
            var schAryTemp = new ControlSchedulerSetupSchema();
            // This writes false, 168 zero slots and version 0 into this instance. DisableRefresh
            // is left as it was.
            this.Copy(schAryTemp);
            CollectRxTime = DateTime.MinValue;
            // Set to DateTime.MinValue rather than back to its initial null, so after Clear
            // CollectRxTime2 has a value.
            CollectRxTime2 = DateTime.MinValue;
        }

        #endregion Method
    }
}
