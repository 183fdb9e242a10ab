namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Data.Types.Enums;
    using global::Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// The user data web upload configuration.
    /// </summary>
    [Serializable]
    public class ThingSpeakSetup : IThingSpeakSetup
    {
        /// <summary>
        /// Gets or sets a value indicating whether [active agent].
        /// </summary>
        [DisplayName("Active Agent")]
        [XmlElement("Active")]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the API write key.
        /// </summary>
        [DisplayName("API Write Key")]
        [XmlElement("ApiKey")]
        public string ApiWriteKey { get; set; }

        /// <summary>
        /// Gets or sets the field option1.
        /// </summary>
        [DisplayName("Field Option 1")]
        [XmlElement("Field1")]
        public CloudFieldOptions FieldOption1 { get; set; }

        /// <summary>
        /// Gets or sets the field option2.
        /// </summary>
        [DisplayName("Field Option 2")]
        [XmlElement("Field2")]
        public CloudFieldOptions FieldOption2 { get; set; }

        /// <summary>
        /// Gets or sets the field option3.
        /// </summary>
        [DisplayName("Field Option 3")]
        [XmlElement("Field3")]
        public CloudFieldOptions FieldOption3 { get; set; }

        /// <summary>
        /// Gets or sets the field option4.
        /// </summary>
        [DisplayName("Field Option 4")]
        [XmlElement("Field4")]
        public CloudFieldOptions FieldOption4 { get; set; }

        /// <summary>
        /// Gets or sets the field option5.
        /// </summary>
        [DisplayName("Field Option 5")]
        [XmlElement("Field5")]
        public CloudFieldOptions FieldOption5 { get; set; }

        /// <summary>
        /// Gets or sets the option6.
        /// </summary>
        [DisplayName("Field Option 6")]
        [XmlElement("Field6")]
        public CloudFieldOptions FieldOption6 { get; set; }

        /// <summary>
        /// Gets or sets the field option7.
        /// </summary>
        [DisplayName("Field Option 7")]
        [XmlElement("Field7")]
        public CloudFieldOptions FieldOption7 { get; set; }

        /// <summary>
        /// Gets or sets the field option8.
        /// </summary>
        [DisplayName("Field Option 8")]
        [XmlElement("Field8")]
        public CloudFieldOptions FieldOption8 { get; set; }

        /// <summary>
        /// Copy the source values to target configuration.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        internal static void Copy(IThingSpeakSetup target, IThingSpeakSetup source)
        {
            // Copies the upload switch and key, then all eight field slots. Unlike the Default
            // methods, this replaces the Active flag and the key as well.
            target.Active = source.Active;
            target.ApiWriteKey = source.ApiWriteKey;

            // All eight slots are copied as one unit, so the target matches the source column for
            // column.
            target.FieldOption1 = source.FieldOption1;
            target.FieldOption2 = source.FieldOption2;
            target.FieldOption3 = source.FieldOption3;
            target.FieldOption4 = source.FieldOption4;
            target.FieldOption5 = source.FieldOption5;
            target.FieldOption6 = source.FieldOption6;
            target.FieldOption7 = source.FieldOption7;
            target.FieldOption8 = source.FieldOption8;
        }

        /// <summary>
        /// Defaults the cell mon.
        /// </summary>
        /// <param name="target">The target.</param>
        internal static void DefaultCellMon(IThingSpeakSetup target)
        {
            // Cell monitoring preset. It overwrites every slot but leaves Active and ApiWriteKey
            // untouched, so switching a preset never disables or re-keys an upload.
            target.FieldOption1 = CloudFieldOptions.CellVoltMin;
            target.FieldOption2 = CloudFieldOptions.CellVoltMax;
            target.FieldOption3 = CloudFieldOptions.CellVoltAvg;
            target.FieldOption4 = CloudFieldOptions.CellCelcuisMin;
            target.FieldOption5 = CloudFieldOptions.CellCelcuisMax;
            target.FieldOption6 = CloudFieldOptions.BypassAmpMax;
            target.FieldOption7 = CloudFieldOptions.BypassCelcuisMax;
            target.FieldOption8 = CloudFieldOptions.BypassNum;
        }

        /// <summary>
        /// Defaults the shunt.
        /// </summary>
        /// <param name="target">The target.</param>
        internal static void DefaultShunt(IThingSpeakSetup target)
        {
            // Shunt preset. It fills all eight slots in a fixed order, and the slot number decides
            // which field position the value is sent to. Reordering these lines changes which
            // column each value lands in.
            target.FieldOption1 = CloudFieldOptions.ShuntSoC;
            target.FieldOption2 = CloudFieldOptions.ShuntVolt;
            target.FieldOption3 = CloudFieldOptions.ShuntAmp;
            target.FieldOption4 = CloudFieldOptions.NomCapacityToEmpty;
            target.FieldOption5 = CloudFieldOptions.RecentConsumptionCharge;
            target.FieldOption6 = CloudFieldOptions.RecentConsumptionDischg;
            target.FieldOption7 = CloudFieldOptions.DailySessionCumulCharge;
            target.FieldOption8 = CloudFieldOptions.DailySessionCumulDischg;
        }

        /// <summary>
        /// Defaults the remote.
        /// </summary>
        /// <param name="target">The target.</param>
        internal static void DefaultRemote(IThingSpeakSetup target)
        {
            // Remote charger preset. The actual and target volt and amp values are set for charge
            // and discharge, and as with the other presets the Active flag and key stay unchanged.
            target.FieldOption1 = CloudFieldOptions.ChargeActualVolt;
            target.FieldOption2 = CloudFieldOptions.ChargeActualAmp;
            target.FieldOption3 = CloudFieldOptions.ChargeTargetVolt;
            target.FieldOption4 = CloudFieldOptions.ChargeTargetAmp;
            target.FieldOption5 = CloudFieldOptions.DischargeActualVolt;
            target.FieldOption6 = CloudFieldOptions.DischargeActualAmp;
            target.FieldOption7 = CloudFieldOptions.DischargeTargetVolt;
            target.FieldOption8 = CloudFieldOptions.DischargeTargetAmp;
        }
    }
}
