namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Data.Types.Enums;
    using global::Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Telemetry Cloud access configuration.
    /// </summary>
    [Serializable]
    public class MqttTelemetrySetupSchema : IMqttTelemetrySetupSchema
    {
        /// <summary>
        /// The sync object.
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
        /// Gets or sets the security method.
        /// </summary>
        [DefaultValue(MqttSecureMethods.Default)]
        public MqttSecureMethods SecureMethod { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        [DefaultValue(0)]
        public ushort Port { get; set; }

        /// <summary>
        /// Gets or sets the service hostname and DNS address.
        /// </summary>
        [DefaultValue("")]
        public string Server { get; set; }

        /// <summary>
        /// Gets or sets the MQTT client ID.
        /// </summary>
        [DefaultValue("")]
        public string ClientID { get; set; }

        /// <summary>
        /// Gets or sets the service user name.
        /// </summary>
        [DefaultValue("")]
        public string User { get; set; }

        /// <summary>
        /// Gets or sets the service user password.
        /// </summary>
        [XmlIgnore]
        [DefaultValue("")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the message payload encryption password CRC16.
        /// </summary>
        [DefaultValue(0)]
        public ushort PwdCrc16 { get; set; }

        /// <summary>
        /// Gets or sets the message topic prefix.
        /// </summary>
        [DefaultValue("")]
        public string Prefix { get; set; }

        /// <summary>
        /// Gets or sets the poll interval in seconds.
        /// </summary>
        [DefaultValue(0)]
        public short PollInterval { get; set; }

        /// <summary>
        /// Gets or sets the minimum system status tx interval in minutes.
        /// </summary>
        [DefaultValue(0)]
        public short StatusMin { get; set; }

        /// <summary>
        /// Gets or sets the maximum system status tx interval in minutes.
        /// </summary>
        [DefaultValue(0)]
        public short StatusMax { get; set; }

        /// <summary>
        /// Gets or sets the maximum system setup tx interval in minutes.
        /// </summary>
        [DefaultValue(0)]
        public short SetupMax { get; set; }

        /// <summary>
        /// Gets or sets the minimum cell node poll interval in minutes.
        /// </summary>
        [DefaultValue(0)]
        public short CellNodeMin { get; set; }

        /// <summary>
        /// Gets or sets the maximum cell node tx interval in minutes.
        /// </summary>
        [DefaultValue(0)]
        public short CellNodeMax { get; set; }

        /// <summary>
        /// Gets or sets the maximum bypass node tx interval in minutes.
        /// </summary>
        [DefaultValue(0)]
        public short CellNodeBypMax { get; set; }

        /// <summary>
        /// Gets or sets the master enable.
        /// </summary>
        [XmlElement("TxEnable")]
        [DefaultValue(false)]
        public bool Enable_Master { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [send UTC time].
        /// </summary>
        [DefaultValue(false)]
        public bool SendUtcTime { get; set; }

        /// <summary>
        /// Gets or sets the system setup profile enable.
        /// </summary>
        [XmlElement("SysSetup")]
        [DefaultValue(false)]
        public bool Enable_SysSetup { get; set; }

        /// <summary>
        /// Gets or sets the limit config profile enable.
        /// </summary>
        [XmlElement("Limit")]
        [DefaultValue(false)]
        public bool Enable_Limit { get; set; }

        /// <summary>
        /// Gets or sets the status enable (not secured by encryption).
        /// </summary>
        [XmlElement("OpStatus")]
        [DefaultValue(false)]
        public bool Enable_OpStatus { get; set; }

        /// <summary>
        /// Gets or sets the experimental feedback profile enable.
        /// </summary>
        [XmlElement("Exp")]
        [DefaultValue(false)]
        public bool Enable_Exp { get; set; }

        /// <summary>
        /// Gets or sets the shunt profile enable.
        /// </summary>
        [XmlElement("Shunt")]
        [DefaultValue(false)]
        public bool Enable_Shunt { get; set; }

        /// <summary>
        /// Gets or sets the static C profile enable.
        /// </summary>
        [XmlElement("StatC")]
        [DefaultValue(false)]
        public bool Enable_StatC { get; set; }

        /// <summary>
        /// Gets or sets the static bypass profile enable.
        /// </summary>
        [XmlElement("StatB")]
        [DefaultValue(false)]
        public bool Enable_StatB { get; set; }

        /// <summary>
        /// Gets or sets the cell node profile enable.
        /// </summary>
        [XmlElement("CellV")]
        [DefaultValue(false)]
        public bool Enable_CellV { get; set; }

        /// <summary>
        /// Gets or sets the cell monitoring profile enable.
        /// </summary>
        [XmlElement("CellT")]
        [DefaultValue(false)]
        public bool Enable_CellT { get; set; }

        /// <summary>
        /// Gets or sets the bypass node profile enable.
        /// </summary>
        [XmlElement("CellB")]
        [DefaultValue(false)]
        public bool Enable_CellB { get; set; }

        /* -------------------------------------------
         *  connection setup
         * -------------------------------------------
         */

        /// <summary>
        /// Gets or sets the finger print.
        /// </summary>
        [DefaultValue("")]
        public string Fingerprint { get; set; }

        /// <summary>
        /// Gets or sets the finger print CRC16.
        /// </summary>
        [DefaultValue(0)]
        public ushort FingerprintCrc16 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use credientials].
        /// </summary>
        [DefaultValue(false)]
        public bool UseCredientials { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use password].
        /// </summary>
        [DefaultValue(false)]
        public bool UsePassword { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use fingerprint].
        /// </summary>
        [DefaultValue(false)]
        public bool UseFingerprint { get; set; }
    }
}
