/*
 * Holds four numbered groups of settings plus a setup version and a collection timestamp. Each
 * group has a monitor flag, a SocLimitBasedOnModes value and four decimal thresholds: low, high,
 * low cutout and high cutout. Each serialized setter writes through the inherited SetField, while
 * DisableRefresh is a plain auto-property outside that path. Clear passes a newly built instance
 * to Copy and then resets CollectRxTime.
 */
namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    using Garlelio.Core.Localization;
    using Garlelio.Core.ToolkitBase.Data.Localization;
    using Garlelio.Core.ToolkitBase.Data.Types.Enums;
    using Garlelio.Core.ToolkitBase.Extensions;
    using Garlelio.Core.ToolkitBase.Interfaces;
    using System;
    using System.Text.Json.Serialization;

    /// <summary>
    /// Control(2.0) SocLimit Setup Class
    /// </summary>
    public class ControlSocLimitSetupSchema : SchemaNotify, IControlSocLimitSetupSchema, ISetupSchema
    {
        #region Fields
        /// <summary>
        /// The field is readonly, so one lock object lasts for the instance's lifetime. Clear does
        /// not replace it, so code that locks on it keeps the same monitor across a clear.
        /// </summary>
        public readonly object thisLock = new();
        /// <summary>
        /// This is group 1 of four identical groups; groups 2 to 4 repeat these six fields with
        /// suffixes 2, 3 and 4. Keeping a new field parallel across groups means adding it, with
        /// its property and attributes, four times.
        /// </summary>
        private bool _monitorSoc1;

        /// <summary>
        /// Starts as the SocLimitBasedOnModes value zero, the enum's default.
        /// </summary>
        private SocLimitBasedOnModes _basedOn1;

        /// <summary>
        /// Thresholds are decimal and start at 0m. The setters store any value as given, with no
        /// ordering between low, high and cutout values. For example, ShuntSocLo1 = 80 with
        /// ShuntSocHi1 = 20 is kept exactly so.
        /// </summary>
        private decimal _shuntSocLo1;

        private decimal _shuntSocHi1;

        private decimal _shuntSocLoCutout1;

        private decimal _shuntSocHiCutout1;

        /// <summary>
        /// Group 2 has the same layout and defaults as group 1.
        /// </summary>
        private bool _monitorSoc2;

        private SocLimitBasedOnModes _basedOn2;

        private decimal _shuntSocLo2;

        private decimal _shuntSocHi2;

        private decimal _shuntSocLoCutout2;

        private decimal _shuntSocHiCutout2;

        /// <summary>
        /// Group 3 has the same layout and defaults as group 1.
        /// </summary>
        private bool _monitorSoc3;

        private SocLimitBasedOnModes _basedOn3;

        private decimal _shuntSocLo3;

        private decimal _shuntSocHi3;

        private decimal _shuntSocLoCutout3;

        private decimal _shuntSocHiCutout3;

        /// <summary>
        /// Group 4 has the same layout and defaults as group 1.
        /// </summary>
        private bool _monitorSoc4;

        private SocLimitBasedOnModes _basedOn4;

        private decimal _shuntSocLo4;

        private decimal _shuntSocHi4;

        private decimal _shuntSocLoCutout4;

        private decimal _shuntSocHiCutout4;

        private ushort _setupVers;

        private DateTime _collectRxTime = DateTime.MinValue;

        #endregion Fields

        #region Properties

        /// <summary>
        /// module is polling status flag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool DisableRefresh { get; set; }

        /// <summary>
        /// The JSON key for MonitorSoc1 is Relay1, from SocLimitInfo.Relay1. For the four monitor
        /// flags (Relay1 to Relay4), the property name and the JSON key differ. The other grouped
        /// properties use keys equal to their own names.
        /// </summary>
        [JsonPropertyName(nameof(SocLimitInfo.Relay1)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.Relay1), nameof(SocLimitInfo.Relay1_Desc))]
        public bool MonitorSoc1 { get => _monitorSoc1; set => SetField(ref _monitorSoc1, value); }

        /// <summary>
        /// No converter attribute is attached here, so with default System.Text.Json options the
        /// enum value is written as its number.
        /// </summary>
        [JsonPropertyName(nameof(SocLimitInfo.BasedOn1)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.BasedOn1), nameof(SocLimitInfo.BasedOn1_Desc))]
        public SocLimitBasedOnModes BasedOn1 { get => _basedOn1; set => SetField(ref _basedOn1, value); }

        /// <summary>
        /// Each LString gets the SocLimitInfo type, the member name and its _Desc counterpart as
        /// the description key.
        /// </summary>
        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocLo1)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocLo1), nameof(SocLimitInfo.ShuntSocLo1_Desc))]
        public decimal ShuntSocLo1 { get => _shuntSocLo1; set => SetField(ref _shuntSocLo1, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocHi1)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocHi1), nameof(SocLimitInfo.ShuntSocHi1_Desc))]
        public decimal ShuntSocHi1 { get => _shuntSocHi1; set => SetField(ref _shuntSocHi1, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocLoCutout1)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocLoCutout1), nameof(SocLimitInfo.ShuntSocLoCutout1_Desc))]
        public decimal ShuntSocLoCutout1 { get => _shuntSocLoCutout1; set => SetField(ref _shuntSocLoCutout1, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocHiCutout1)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocHiCutout1), nameof(SocLimitInfo.ShuntSocHiCutout1_Desc))]
        public decimal ShuntSocHiCutout1 { get => _shuntSocHiCutout1; set => SetField(ref _shuntSocHiCutout1, value); }

        /// <summary>
        /// Serialized under the key Relay2, not MonitorSoc2.
        /// </summary>
        [JsonPropertyName(nameof(SocLimitInfo.Relay2)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.Relay2), nameof(SocLimitInfo.Relay2_Desc))]
        public bool MonitorSoc2 { get => _monitorSoc2; set => SetField(ref _monitorSoc2, value); }

        [JsonPropertyName(nameof(SocLimitInfo.BasedOn2)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.BasedOn2), nameof(SocLimitInfo.BasedOn2_Desc))]
        public SocLimitBasedOnModes BasedOn2 { get => _basedOn2; set => SetField(ref _basedOn2, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocLo2)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocLo2), nameof(SocLimitInfo.ShuntSocLo2_Desc))]
        public decimal ShuntSocLo2 { get => _shuntSocLo2; set => SetField(ref _shuntSocLo2, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocHi2)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocHi2), nameof(SocLimitInfo.ShuntSocHi2_Desc))]
        public decimal ShuntSocHi2 { get => _shuntSocHi2; set => SetField(ref _shuntSocHi2, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocLoCutout2)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocLoCutout2), nameof(SocLimitInfo.ShuntSocLoCutout2_Desc))]
        public decimal ShuntSocLoCutout2 { get => _shuntSocLoCutout2; set => SetField(ref _shuntSocLoCutout2, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocHiCutout2)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocHiCutout2), nameof(SocLimitInfo.ShuntSocHiCutout2_Desc))]
        public decimal ShuntSocHiCutout2 { get => _shuntSocHiCutout2; set => SetField(ref _shuntSocHiCutout2, value); }

        /// <summary>
        /// Serialized under the key Relay3, not MonitorSoc3.
        /// </summary>
        [JsonPropertyName(nameof(SocLimitInfo.Relay3)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.Relay3), nameof(SocLimitInfo.Relay3_Desc))]
        public bool MonitorSoc3 { get => _monitorSoc3; set => SetField(ref _monitorSoc3, value); }

        [JsonPropertyName(nameof(SocLimitInfo.BasedOn3)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.BasedOn3), nameof(SocLimitInfo.BasedOn3_Desc))]
        public SocLimitBasedOnModes BasedOn3 { get => _basedOn3; set => SetField(ref _basedOn3, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocLo3)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocLo3), nameof(SocLimitInfo.ShuntSocLo3_Desc))]
        public decimal ShuntSocLo3 { get => _shuntSocLo3; set => SetField(ref _shuntSocLo3, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocHi3)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocHi3), nameof(SocLimitInfo.ShuntSocHi3_Desc))]
        public decimal ShuntSocHi3 { get => _shuntSocHi3; set => SetField(ref _shuntSocHi3, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocLoCutout3)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocLoCutout3), nameof(SocLimitInfo.ShuntSocLoCutout3_Desc))]
        public decimal ShuntSocLoCutout3 { get => _shuntSocLoCutout3; set => SetField(ref _shuntSocLoCutout3, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocHiCutout3)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocHiCutout3), nameof(SocLimitInfo.ShuntSocHiCutout3_Desc))]
        public decimal ShuntSocHiCutout3 { get => _shuntSocHiCutout3; set => SetField(ref _shuntSocHiCutout3, value); }

        /// <summary>
        /// Serialized under the key Relay4, not MonitorSoc4.
        /// </summary>
        [JsonPropertyName(nameof(SocLimitInfo.Relay4)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.Relay4), nameof(SocLimitInfo.Relay4_Desc))]
        public bool MonitorSoc4 { get => _monitorSoc4; set => SetField(ref _monitorSoc4, value); }

        [JsonPropertyName(nameof(SocLimitInfo.BasedOn4)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.BasedOn4), nameof(SocLimitInfo.BasedOn4_Desc))]
        public SocLimitBasedOnModes BasedOn4 { get => _basedOn4; set => SetField(ref _basedOn4, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocLo4)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocLo4), nameof(SocLimitInfo.ShuntSocLo4_Desc))]
        public decimal ShuntSocLo4 { get => _shuntSocLo4; set => SetField(ref _shuntSocLo4, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocHi4)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocHi4), nameof(SocLimitInfo.ShuntSocHi4_Desc))]
        public decimal ShuntSocHi4 { get => _shuntSocHi4; set => SetField(ref _shuntSocHi4, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocLoCutout4)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocLoCutout4), nameof(SocLimitInfo.ShuntSocLoCutout4_Desc))]
        public decimal ShuntSocLoCutout4 { get => _shuntSocLoCutout4; set => SetField(ref _shuntSocLoCutout4, value); }

        [JsonPropertyName(nameof(SocLimitInfo.ShuntSocHiCutout4)), LString(typeof(SocLimitInfo), nameof(SocLimitInfo.ShuntSocHiCutout4), nameof(SocLimitInfo.ShuntSocHiCutout4_Desc))]
        public decimal ShuntSocHiCutout4 { get => _shuntSocHiCutout4; set => SetField(ref _shuntSocHiCutout4, value); }

        /// <summary>
        /// The label and key come from ControlSocLimitInfo rather than SocLimitInfo. The JSON key
        /// is still SetupVers, because nameof keeps only the member name.
        /// </summary>
        [JsonPropertyName(nameof(ControlSocLimitInfo.SetupVers)), LString(typeof(ControlSocLimitInfo), nameof(ControlSocLimitInfo.SetupVers), nameof(ControlSocLimitInfo.SetupVers_Desc))]
        public ushort SetupVers { get => _setupVers; set => SetField(ref _setupVers, value); }

        /// <summary>
        /// XmlIgnore affects XmlSerializer only; System.Text.Json still writes CollectRxTime.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }

        #endregion Properties

        #region Method

        /// <summary>
        /// Copy receives a new instance whose flags are false, modes are enum zero, thresholds are
        /// 0m and version is 0.
        /// </summary>
        public void Clear()
        {
            // clean old data
            var schAryTemp = new ControlSocLimitSetupSchema();
            this.Copy(schAryTemp);
            // Assigned after Copy, so it ends at DateTime.MinValue whatever the copy step did.
            // DisableRefresh is not assigned by Clear.
            CollectRxTime = DateTime.MinValue;
        }

        #endregion Method
    }
}
