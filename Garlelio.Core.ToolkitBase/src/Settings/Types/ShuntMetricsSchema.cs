namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    using System;
    using System.ComponentModel;
    using global::Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// The epoch constant below is a compile-time const rather than a field, so it is never stored
    /// in an instance. It exists only to feed the DefaultValue attributes, because attribute
    /// arguments must be constants.
    /// </summary>
    [Serializable]
    public class ShuntMetricsSchema : IShuntMetricsSchema
    {
        /// <summary>
        /// A DateTime whose value equals this epoch text is treated as the default and is left out
        /// of the XML. When the element is missing, no default is applied, so the property stays
        /// DateTime.MinValue rather than the epoch. Code must not assume an absent timestamp reads
        /// back as 1970.
        /// </summary>
        [NonSerialized]
        private const string EpochText = "1970-01-01T00:00:00";

        /// <summary>
        /// Gets or sets the setup vers.
        /// </summary>
        [DefaultValue(0)]
        public ushort SetupVers { get; set; }

        /// <summary>
        /// Gets or sets the cycles.
        /// </summary>
        [DefaultValue(0)]
        public ushort ShuntSocCycles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has shunt soc count lo.
        /// </summary>
        [DefaultValue(false)]
        public bool hasShuntSocCountLo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has shunt soc count hi.
        /// </summary>
        [DefaultValue(false)]
        public bool hasShuntSocCountHi { get; set; }

        /// <summary>
        /// Gets or sets the last time soc count lo.
        /// </summary>
        [DefaultValue(typeof(DateTime), EpochText)]
        public DateTime lastTimeSocCountLo { get; set; }

        /// <summary>
        /// Gets or sets the last time soc count hi.
        /// </summary>
        [DefaultValue(typeof(DateTime), EpochText)]
        public DateTime lastTimeSocCountHi { get; set; }

        /// <summary>
        /// Gets or sets the last time soc lo recal.
        /// </summary>
        [DefaultValue(typeof(DateTime), EpochText)]
        public DateTime lastTimeSocLoRecal { get; set; }

        /// <summary>
        /// Gets or sets the last time soc hi recal.
        /// </summary>
        [DefaultValue(typeof(DateTime), EpochText)]
        public DateTime lastTimeSocHiRecal { get; set; }

        /// <summary>
        /// Gets or sets the last time acculm save.
        /// </summary>
        [DefaultValue(typeof(DateTime), EpochText)]
        public DateTime lastTimeAcculmSave { get; set; }
    }
}
