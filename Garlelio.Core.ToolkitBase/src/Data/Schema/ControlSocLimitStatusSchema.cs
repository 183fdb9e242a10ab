/*
 * Holds four numbered sets of three booleans, an on state and low and high trigger markers, plus
 * two collection timestamps, each written through the inherited SetField. JSON keys come from
 * RelayInfo member names, so they stay capitalized even where the C# property starts in lower
 * case. Clear passes a newly built instance to Copy and then resets both timestamps.
 */
namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    using Garlelio.Core.Localization;
    using Garlelio.Core.ToolkitBase.Data.Localization;
    using Garlelio.Core.ToolkitBase.Extensions;
    using Garlelio.Core.ToolkitBase.Interfaces;
    using System;
    using System.Text.Json.Serialization;

    /// <summary>
    /// Control(2.0) SocLimit Status Class
    /// </summary>
    public class ControlSocLimitStatusSchema : SchemaNotify, IControlSocLimitStatusSchema
    {
        #region Fields
        /// <summary>
        /// The field is readonly, so one lock object lasts for the instance's lifetime and survives
        /// Clear.
        /// </summary>
        public readonly object thisLock = new();

        /// <summary>
        /// All twelve flags start false, including in the new instance that Clear hands to Copy.
        /// </summary>
        private bool _isOnState1;

        private bool _hasLoTriggered1;

        private bool _hasHiTriggered1;

        private bool _isOnState2;

        private bool _hasLoTriggered2;

        private bool _hasHiTriggered2;

        private bool _isOnState3;

        private bool _hasLoTriggered3;

        private bool _hasHiTriggered3;

        private bool _isOnState4;

        private bool _hasLoTriggered4;

        private bool _hasHiTriggered4;

        /// <summary>
        /// Both timestamps start at DateTime.MinValue, the same value Clear assigns back.
        /// </summary>
        private DateTime _collectRxMisc = DateTime.MinValue;

        private DateTime _collectRxTime = DateTime.MinValue;

        #endregion Fields

        #region Properties

        /// <summary>
        /// LString for each flag gets RelayInfo, the member name and a _Desc description key.
        /// </summary>
        [JsonPropertyName(nameof(RelayInfo.IsOnState1)), LString(typeof(RelayInfo), nameof(RelayInfo.IsOnState1), nameof(RelayInfo.IsOnState1_Desc))]
        public bool IsOnState1 { get => _isOnState1; set => SetField(ref _isOnState1, value); }

        /// <summary>
        /// The property is hasLoTriggered1, but the JSON key is HasLoTriggered1, from
        /// nameof(RelayInfo.HasLoTriggered1). Lookups by C# property name, such as reflection or
        /// binding paths, need the lower-case form, while JSON readers see the capitalized one. The
        /// same split holds for every hasLo and hasHi property below.
        /// </summary>
        [JsonPropertyName(nameof(RelayInfo.HasLoTriggered1)), LString(typeof(RelayInfo), nameof(RelayInfo.HasLoTriggered1), nameof(RelayInfo.HasLoTriggered1_Desc))]
        public bool hasLoTriggered1 { get => _hasLoTriggered1; set => SetField(ref _hasLoTriggered1, value); }

        [JsonPropertyName(nameof(RelayInfo.HasHiTriggered1)), LString(typeof(RelayInfo), nameof(RelayInfo.HasHiTriggered1), nameof(RelayInfo.HasHiTriggered1_Desc))]
        public bool hasHiTriggered1 { get => _hasHiTriggered1; set => SetField(ref _hasHiTriggered1, value); }

        [JsonPropertyName(nameof(RelayInfo.IsOnState2)), LString(typeof(RelayInfo), nameof(RelayInfo.IsOnState2), nameof(RelayInfo.IsOnState2_Desc))]
        public bool IsOnState2 { get => _isOnState2; set => SetField(ref _isOnState2, value); }

        [JsonPropertyName(nameof(RelayInfo.HasLoTriggered2)), LString(typeof(RelayInfo), nameof(RelayInfo.HasLoTriggered2), nameof(RelayInfo.HasLoTriggered2_Desc))]
        public bool hasLoTriggered2 { get => _hasLoTriggered2; set => SetField(ref _hasLoTriggered2, value); }

        [JsonPropertyName(nameof(RelayInfo.HasHiTriggered2)), LString(typeof(RelayInfo), nameof(RelayInfo.HasHiTriggered2), nameof(RelayInfo.HasHiTriggered2_Desc))]
        public bool hasHiTriggered2 { get => _hasHiTriggered2; set => SetField(ref _hasHiTriggered2, value); }

        [JsonPropertyName(nameof(RelayInfo.IsOnState3)), LString(typeof(RelayInfo), nameof(RelayInfo.IsOnState3), nameof(RelayInfo.IsOnState3_Desc))]
        public bool IsOnState3 { get => _isOnState3; set => SetField(ref _isOnState3, value); }

        [JsonPropertyName(nameof(RelayInfo.HasLoTriggered3)), LString(typeof(RelayInfo), nameof(RelayInfo.HasLoTriggered3), nameof(RelayInfo.HasLoTriggered3_Desc))]
        public bool hasLoTriggered3 { get => _hasLoTriggered3; set => SetField(ref _hasLoTriggered3, value); }

        [JsonPropertyName(nameof(RelayInfo.HasHiTriggered3)), LString(typeof(RelayInfo), nameof(RelayInfo.HasHiTriggered3), nameof(RelayInfo.HasHiTriggered3_Desc))]
        public bool hasHiTriggered3 { get => _hasHiTriggered3; set => SetField(ref _hasHiTriggered3, value); }

        [JsonPropertyName(nameof(RelayInfo.IsOnState4)), LString(typeof(RelayInfo), nameof(RelayInfo.IsOnState4), nameof(RelayInfo.IsOnState4_Desc))]
        public bool IsOnState4 { get => _isOnState4; set => SetField(ref _isOnState4, value); }

        [JsonPropertyName(nameof(RelayInfo.HasLoTriggered4)), LString(typeof(RelayInfo), nameof(RelayInfo.HasLoTriggered4), nameof(RelayInfo.HasLoTriggered4_Desc))]
        public bool hasLoTriggered4 { get => _hasLoTriggered4; set => SetField(ref _hasLoTriggered4, value); }

        [JsonPropertyName(nameof(RelayInfo.HasHiTriggered4)), LString(typeof(RelayInfo), nameof(RelayInfo.HasHiTriggered4), nameof(RelayInfo.HasHiTriggered4_Desc))]
        public bool hasHiTriggered4 { get => _hasHiTriggered4; set => SetField(ref _hasHiTriggered4, value); }

        /// <summary>
        /// XmlIgnore hides both timestamps from XmlSerializer only. System.Text.Json still writes
        /// them under their property names.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime CollectRxMisc { get => _collectRxMisc; set => SetField(ref _collectRxMisc, value); }

        [System.Xml.Serialization.XmlIgnore]
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }

        #endregion Properties

        #region Method

        /// <summary>
        /// Order matters here: the timestamps are set after Copy, so they end at MinValue whatever
        /// the copy step does with them.
        /// </summary>
        public void Clear()
        {
            // clean old data
            var schAryTemp = new ControlSocLimitStatusSchema();
            this.Copy(schAryTemp);
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
        }

        #endregion Method
    }
}
