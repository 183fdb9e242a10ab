namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The voice context-sensitive play back settings.
    /// </summary>
    [Serializable]
    public class VoicePlayerSettings
    {
        /// <summary>
        /// Gets or sets the playback timer interval.
        /// </summary>
        [DefaultValue(0)]
        public ushort Interval { get; set; }

        /// <summary>
        /// Gets or sets the suppress play wait context.
        /// </summary>
        [DefaultValue(0)]
        public ushort SuppressInterval { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether suppress activity context.
        /// </summary>
        [DefaultValue(false)]
        public bool SuppressEnable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to automatic start playback when entering process active state.
        /// </summary>
        [DefaultValue(false)]
        private bool AutoStart { get; set; }

        /// <summary>
        /// Gets or sets all ok phrase.
        /// </summary>
        [DefaultValue("")]
        public string AllOkPhrase { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the filter minimum voltage is active.
        /// </summary>
        [DefaultValue(false)]
        public bool CellMinVolt_Active { get; set; }

        /// <summary>
        /// Gets or sets the filter minimum voltage phrase prefix.
        /// </summary>
        [DefaultValue("")]
        public string CellMinVolt_Prefix { get; set; }

        /// <summary>
        /// Gets or sets the filter minimum voltage phrase suffix.
        /// </summary>
        [DefaultValue("")]
        public string CellMinVolt_Suffix { get; set; }

        /// <summary>
        /// Gets or sets the filter minimum voltage threshold.
        /// </summary>
        [DefaultValue(0)]
        public decimal CellMinVolt_Threshold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the filter maximum voltage is active.
        /// </summary>
        [DefaultValue(false)]
        public bool CellMaxVolt_Active { get; set; }

        /// <summary>
        /// Gets or sets the filter maximum voltage phrase prefix.
        /// </summary>
        [DefaultValue("")]
        public string CellMaxVolt_Prefix { get; set; }

        /// <summary>
        /// Gets or sets the filter maximum voltage phrase suffix.
        /// </summary>
        [DefaultValue("")]
        public string CellMaxVolt_Suffix { get; set; }

        /// <summary>
        /// Gets or sets the filter maximum voltage threshold.
        /// </summary>
        [DefaultValue(0)]
        public decimal CellMaxVolt_Threshold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the filter maximum temperature is active.
        /// </summary>
        [DefaultValue(false)]
        public bool CellMaxCelcuis_Active { get; set; }

        /// <summary>
        /// Gets or sets the filter maximum temperature phrase prefix.
        /// </summary>
        [DefaultValue("")]
        public string CellMaxCelcuis_Prefix { get; set; }

        /// <summary>
        /// Gets or sets the filter maximum temperature phrase suffix.
        /// </summary>
        [DefaultValue("")]
        public string CellMaxCelcuis_Suffix { get; set; }

        /// <summary>
        /// Gets or sets the filter maximum temperature threshold.
        /// </summary>
        [DefaultValue(0)]
        public decimal CellMaxCelcuis_Threshold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the filter maximum bypass current is active.
        /// </summary>
        [DefaultValue(false)]
        public bool BypassMaxAmp_Active { get; set; }

        /// <summary>
        /// Gets or sets the filter maximum bypass current phrase prefix.
        /// </summary>
        [DefaultValue("")]
        public string BypassMaxAmp_Prefix { get; set; }

        /// <summary>
        /// Gets or sets the filter maximum bypass current phrase suffix.
        /// </summary>
        [DefaultValue("")]
        public string BypassMaxAmp_Suffix { get; set; }

        /// <summary>
        /// Gets or sets the filter maximum bypass current threshold.
        /// </summary>
        [DefaultValue(0)]
        public decimal BypassMaxAmp_Threshold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the filter bypass count in final mode is active.
        /// </summary>
        [DefaultValue(false)]
        public bool BypassNumAtFinal_Active { get; set; }

        /// <summary>
        /// Gets or sets the filter bypass count in final mode phrase prefix.
        /// </summary>
        [DefaultValue("")]
        public string BypassNumAtFinal_Prefix { get; set; }

        /// <summary>
        /// Gets or sets the filter bypass count in final mode phrase suffix.
        /// </summary>
        [DefaultValue("")]
        public string BypassNumAtFinal_Suffix { get; set; }

        /// <summary>
        /// Gets or sets the filter bypass count in final mode threshold.
        /// </summary>
        [DefaultValue(0)]
        public decimal BypassNumAtFinal_Threshold { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VoicePlayerSettings" /> class.
        /// </summary>
        public VoicePlayerSettings()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VoicePlayerSettings" /> class.
        /// </summary>
        /// <param name="initializeValues">if set to <c>true</c> [initialize values].</param>
        public VoicePlayerSettings(bool initializeValues)
        {
            // The parameterless constructor passes false, and XmlSerializer always uses that one.
            // A deserialized object therefore starts with all zeros, falses and nulls, and only
            // what the XML holds is filled in. Only callers passing true get the preset phrases
            // and timings.
            if (!initializeValues) return;
            // With initializeValues true, the playback interval is set to 1000 and the suppress
            // wait to 10000, a ratio of ten to one. Both are stored as ushort, so neither can be
            // set above 65535.
            Interval = 1000;
            SuppressInterval = 10000;
            SuppressEnable = true;

            // AutoStart is private, so XmlSerializer neither writes nor reads it. This assignment
            // is the only value it ever gets, and it never round-trips through a stored file.
            AutoStart = false;

            // Only the minimum voltage filter is switched on by default, with a threshold of 5.
            // The other filters get only a prefix or suffix, so they stay inactive with a zero
            // threshold until they are set.
            CellMinVolt_Active = true;
            CellMinVolt_Prefix = "min";
            CellMinVolt_Threshold = 5M;

            CellMaxVolt_Prefix = "max";

            CellMaxCelcuis_Prefix = "temp";

            BypassMaxAmp_Prefix = "bypass";

            // The bypass count filter gets a suffix rather than a prefix, so it reads as the
            // number followed by the words "in final", for example "3 in final".
            BypassNumAtFinal_Suffix = "in final";

            AllOkPhrase = "system ok";
        }
    }
}
