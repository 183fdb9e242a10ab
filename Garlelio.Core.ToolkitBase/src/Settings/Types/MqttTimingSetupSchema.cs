namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    using System;
    using System.ComponentModel;
    using global::Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// MQTT timing setup.
    /// </summary>
    [Serializable]
    public class MqttTimingSetupSchema : IMqttTimingSetupSchema
    {
        /// <summary>
        /// Guards the fields of this instance for callers that take the lock. It is a runtime-only
        /// sync object, so it is excluded from serialization and a deserialized copy always gets a
        /// fresh one from its initializer. Every field below has a DefaultValue, so XmlSerializer
        /// omits an element whose value equals that default and reads a missing element back as
        /// that default.
        /// </summary>
        [NonSerialized]
        internal readonly object thisLock = new();

        /* -------------------------------------------
         *  Mqtt setup
         * -------------------------------------------
         */

        /// <summary>
        /// Gets or sets the setup vers.
        /// </summary>
        [DefaultValue(0)]
        public ushort SetupVers { get; set; }

        /// <summary>
        /// Gets or sets the license reference.
        /// </summary>
        [DefaultValue(0)]
        public ushort LicenseRef { get; set; }

        /// <summary>
        /// Gets or sets the setup min.
        /// </summary>
        [DefaultValue(0)]
        public short SetupMin { get; set; }

        /// <summary>
        /// Gets or sets the setup max.
        /// </summary>
        [DefaultValue(0)]
        public short SetupMax { get; set; }

        /// <summary>
        /// Gets or sets the device flags.
        /// </summary>
        [DefaultValue(0)]
        public byte DeviceFlags { get; set; }

        /// <summary>
        /// Gets or sets A_ flag a.
        /// </summary>
        [DefaultValue(0)]
        public byte Active_FlagA { get; set; }

        /// <summary>
        /// Gets or sets the Active_ status minimum.
        /// </summary>
        [DefaultValue(0)]
        public short Active_StatusMin { get; set; }

        /// <summary>
        /// Gets or sets the Active_ status maximum.
        /// </summary>
        [DefaultValue(0)]
        public short Active_StatusMax { get; set; }

        /// <summary>
        /// Gets or sets the A_ slow maximum.
        /// </summary>
        [DefaultValue(0)]
        public short Active_SlowMax { get; set; }

        /// <summary>
        /// Gets or sets the A_ cell node minimum.
        /// </summary>
        [DefaultValue(0)]
        public short Active_CellNodeMin { get; set; }

        /// <summary>
        /// Gets or sets the A_ cell node maximum.
        /// </summary>
        [DefaultValue(0)]
        public short Active_CellNodeMax { get; set; }

        /// <summary>
        /// Gets or sets the A_ cell node bypass maximum.
        /// </summary>
        [DefaultValue(0)]
        public short Active_CellNodeBypMax { get; set; }

        /// <summary>
        /// Gets or sets the A_ session nom.
        /// </summary>
        [DefaultValue(0)]
        public short Active_SessionNom { get; set; }

        /// <summary>
        /// Gets or sets the b_ flag a.
        /// </summary>
        [DefaultValue(0)]
        public byte Bkgnd_FlagA { get; set; }

        /// <summary>
        /// Gets or sets the b_ status minimum.
        /// </summary>
        [DefaultValue(0)]
        public short Bkgnd_StatusMin { get; set; }

        /// <summary>
        /// Gets or sets the b_ status maximum.
        /// </summary>
        [DefaultValue(0)]
        public short Bkgnd_StatusMax { get; set; }

        /// <summary>
        /// Gets or sets the b_ slow maximum.
        /// </summary>
        [DefaultValue(0)]
        public short Bkgnd_SlowMax { get; set; }

        /// <summary>
        /// Gets or sets the b_ cell node minimum.
        /// </summary>
        [DefaultValue(0)]
        public short Bkgnd_CellNodeMin { get; set; }

        /// <summary>
        /// Gets or sets the b_ cell node maximum.
        /// </summary>
        [DefaultValue(0)]
        public short Bkgnd_CellNodeMax { get; set; }

        /// <summary>
        /// Gets or sets the b_ cell node bypass maximum.
        /// </summary>
        [DefaultValue(0)]
        public short Bkgnd_CellNodeBypMax { get; set; }

        /// <summary>
        /// Gets or sets the b_ session nom.
        /// </summary>
        [DefaultValue(0)]
        public short Bkgnd_SessionNom { get; set; }
    }
}
