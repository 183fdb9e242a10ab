/*
 * Holds the toolkit's connection, licensing, update-check, snapshot, sound, MQTT and ThingSpeak
 * preferences as one object that a property grid edits and XmlSerializer saves and reloads. Grid
 * attributes decide grouping, labels and which entries can be edited, while XmlElement and
 * XmlIgnore decide what goes into the file and under which names. The constructor builds every
 * nested section and sets starting values. XmlSerializer goes through the parameterless
 * constructor, so a loaded object begins from those values and then takes whatever elements the
 * file holds.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Core.ToolkitBase.Settings.Types;

namespace Garlelio.Core.ToolkitBase.Settings
{
    /// <summary>
    /// Toolkit preferences shown in a property grid and saved as XML. Category, DisplayName and
    /// Description only shape the grid; XmlElement names fix the saved element names, so renaming a
    /// property keeps old files readable only while its XmlElement name stays.
    /// </summary>
    [Serializable()]
    public class WatchMonToolkitSettings : IWatchMonToolkitSettings
    {
        /// <summary>
        /// XmlSerializer leaves out a value equal to its DefaultValue, so on reload the property
        /// keeps what the constructor set. Keeping the attribute and the constructor value in step
        /// makes such omitted values come back unchanged.
        /// </summary>
        [Category("Connection")]
        [DisplayName("Connection Method Type")]
        [DefaultValue(typeof(TransportModes), "Serial")]
        public TransportModes TransportMode { set; get; }

        /// <summary>
        /// Stored as free text; nothing in this class checks it against the ports present.
        /// </summary>
        [Category("Connection")]
        [DisplayName("Serial port assigned")]
        [DefaultValue("Auto")]
        public string SerialName { set; get; }

        /// <summary>
        /// Kept as a string, so the grid accepts any text; no address parsing happens here.
        /// </summary>
        [Category("Connection")]
        [DisplayName("Device address")]
        [DefaultValue("255.255.255.255")]
        public string DeviceAddress { set; get; }

        [Category("Connection")]
        [DisplayName("Disable popup when no connection")]
        [DefaultValue(false)]
        public bool DisableNoConnectPopup { set; get; }

        /// <summary>
        /// Not saved and has no grid category; it lasts only for the running session.
        /// </summary>
        [ReadOnly(false)]
        [XmlIgnore()]
        public bool HideChecklist_NodeChart { set; get; }

        /// <summary>
        /// ushort limits the value to 0 through 65535.
        /// </summary>
        [Category("Connection")]
        [DisplayName("SystemID")]
        [DefaultValue(0)]
        public ushort SystemID { set; get; }

        [Category("Connection")]
        [DisplayName("Device Serial Number")]
        [DefaultValue(0)]
        public uint SerialNo { set; get; }

        /// <summary>
        /// ReadOnly only locks the grid cell. The public setter still lets code change the value,
        /// and it is still written to the XML.
        /// </summary>
        [ReadOnly(true)]
        [Category("Connection")]
        [DisplayName("Licensing Level")]
        [DefaultValue(0)]
        public ushort LicensingLevel { set; get; }

        /// <summary>
        /// Nullable, so null means never set; XmlSerializer writes a nil element for null DateTime
        /// values.
        /// </summary>
        [ReadOnly(true)]
        [Category("Connection")]
        [DisplayName("Licensing Expiry date")]
        [XmlElement("LicensingExpiry")]
        public DateTime? LicensingExpiryDate { set; get; }

        /// <summary>
        /// As with the expiry date, null stands for a date never recorded, and the grid shows it
        /// without allowing edits.
        /// </summary>
        [ReadOnly(true)]
        [Category("Connection")]
        [DisplayName("Licensing Verify date")]
        [XmlElement("LicensingVerify")]
        public DateTime? LicensingVerifyDate { set; get; }

        /// <summary>
        /// Saved as DisableRtcUpdate rather than under the property name, so that element name must
        /// stay for existing files to load.
        /// </summary>
        [Category("Connection")]
        [DisplayName("Disable DeviceTime update")]
        [DefaultValue(false)]
        [XmlElement("DisableRtcUpdate")]
        public bool DisableDeviceTimeUpdate { set; get; }

        /// <summary>
        /// ReadOnly(false) is the same as leaving the attribute off; these three sound flags start
        /// as true both here and in the constructor.
        /// </summary>
        [Category("Task media sound defaults")]
        [Description("Play sound when starting a task")]
        [ReadOnly(false)]
        [DefaultValue(true)]
        public bool MediaSoundOnTaskStart { set; get; }

        [Category("Task media sound defaults")]
        [Description("Play sound when finishing a task successfully")]
        [ReadOnly(false)]
        [DefaultValue(true)]
        public bool MediaSoundOnTaskFinish { set; get; }

        [Category("Task media sound defaults")]
        [Description("Play sound on error when a task triggers an error")]
        [ReadOnly(false)]
        [DefaultValue(true)]
        public bool MediaSoundOnTaskError { set; get; }

        /// <summary>
        /// Short element names such as swchkrelmode are what the file contains. Renaming one leaves
        /// earlier files' values unread, and the property falls back to its constructor value.
        /// </summary>
        [ReadOnly(false)]
        [DefaultValue(typeof(UpdateReleaseTypes), "live")]
        [Category("Software Verification")]
        [DisplayName("Software release check")]
        [XmlElement("swchkrelmode")]
        public UpdateReleaseTypes SoftwareUpdateRelMode { set; get; }

        [ReadOnly(false)]
        [DefaultValue(false)]
        [Category("Software Verification")]
        [DisplayName("Ignore Hardware in release check")]
        [XmlElement("swchkignorehw")]
        public bool SoftwareUpdateIgnoreHW { set; get; }

        [ReadOnly(false)]
        [DefaultValue(false)]
        [Category("Software Verification")]
        [DisplayName("Disable startup check")]
        [XmlElement("swchkdisable")]
        public bool SoftwareUpdatesDisable { set; get; }

        /// <summary>
        /// Null until a check date is stored; shown but not editable in the grid.
        /// </summary>
        [ReadOnly(true)]
        [Category("Software Verification")]
        [DisplayName("Last check date")]
        [XmlElement("swchkdate")]
        public DateTime? SoftwareUpdatesVerifyDate { set; get; }

        [ReadOnly(true)]
        [DefaultValue(false)]
        [Category("Software Verification")]
        [DisplayName("New updates available")]
        [XmlElement("swchkavailable")]
        public bool SoftwareUpdatesAvailable { set; get; }

        [ReadOnly(true)]
        [DefaultValue(0)]
        [Category("Software Verification")]
        [DisplayName("New updates comparision")]
        [XmlElement("swchkCompare")]
        public int SoftwareUpdatesComparision { set; get; }

        [ReadOnly(false)]
        [DefaultValue(typeof(SnapshotScheduleOptions), "Daily")]
        [Category("Snapshot Reporting")]
        [DisplayName("Snapshot Schedule")]
        [XmlElement("SnapshotFreq")]
        public SnapshotScheduleOptions SnapshotSchedule { set; get; }

        /// <summary>
        /// The constructor does not set this date, so a file without dailyduedate leaves it null
        /// after loading.
        /// </summary>
        [ReadOnly(true)]
        [Category("Snapshot Reporting")]
        [DisplayName("Next daily due date")]
        [XmlElement("dailyduedate")]
        public DateTime? SnapshotDueDate { set; get; }

        [ReadOnly(false)]
        [DefaultValue(false)]
        [Category("Snapshot Reporting")]
        [DisplayName("Disable bypass complete snapshot")]
        [XmlElement("SnapshotBypDisable")]
        public bool SnapshotBypassCompleteDisable { set; get; }

        /// <summary>
        /// Unlike its neighbour, this has no DefaultValue, so XmlSerializer writes it even when
        /// false.
        /// </summary>
        [ReadOnly(true)]
        [Category("Snapshot Reporting")]
        [DisplayName("Bypass complete snapshot")]
        [XmlElement("SnapshotBypComp")]
        public bool SnapshotBypassComplete { set; get; }

        /// <summary>
        /// Despite the Disable in its name, this is shown as CriticalEvent snapshot next to Alert
        /// and Warn entries that use Enable.
        /// </summary>
        [ReadOnly(true)]
        [Category("Snapshot Reporting")]
        [DisplayName("CriticalEvent snapshot")]
        [XmlElement("SnapshotCritical")]
        public bool SnapshotCriticalEventDisable { set; get; }

        [ReadOnly(true)]
        [Category("Snapshot Reporting")]
        [DisplayName("Event ALERT snapshot")]
        [XmlElement("SnapshotAlert")]
        public bool SnapshotAlertEventEnable { set; get; }

        [ReadOnly(true)]
        [Category("Snapshot Reporting")]
        [DisplayName("Event WARN snapshot")]
        [XmlElement("SnapshotWarn")]
        public bool SnapshotWarnEventEnable { set; get; }

        /// <summary>
        /// With no Category it appears under the grid's Misc group, and it is saved as
        /// FeatureScheduler rather than under its own name.
        /// </summary>
        [DefaultValue(false)]
        [DisplayName("System feature")]
        [XmlElement("FeatureScheduler")]
        public bool SystemFeatueEnabled { set; get; }

        /// <summary>
        /// Also without a Category, so it sits in Misc as well; the constructor starts it at
        /// Disabled.
        /// </summary>
        [ReadOnly(false)]
        [DefaultValue(typeof(MqttClientPollModes), "mode0")]
        [DisplayName("Mqtt Poll Mode")]
        [XmlElement("MqttPollMode")]
        public MqttClientPollModes MqttClientPollMode { set; get; }

        [ReadOnly(false)]
        [DefaultValue(typeof(MqttClientPingModes), "mode0")]
        [DisplayName("Mqtt Ping mode")]
        [XmlElement("MqttPingMode")]
        public MqttClientPingModes MqttClientPingMode { set; get; }

        /// <summary>
        /// These carry no attributes, so each slot is saved under its property name and shown in
        /// the grid; the constructor creates all three.
        /// </summary>
        public ThingSpeakSetup ThingSpeak1 { set; get; }
        public ThingSpeakSetup ThingSpeak2 { set; get; }
        public ThingSpeakSetup ThingSpeak3 { set; get; }

        /// <summary>
        /// Hidden from the grid but still saved, since only XmlIgnore drops a property from the
        /// XML.
        /// </summary>
        [Browsable(false)]
        public VoicePlayerSettings VoicePlayer { set; get; }

        [Browsable(false)]
        public MqttConnectSchema Mqtt { set; get; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; passing false skips the
        /// ThingSpeak presets, which the file then supplies.
        /// </summary>
        public WatchMonToolkitSettings() : this(false) { }

        /// <summary>
        /// Sections and the defaults that match the grid attributes are always set; the flag only
        /// adds the connection resets and the three ThingSpeak presets.
        /// </summary>
        public WatchMonToolkitSettings(bool initializeValues)
        {
            // Creating the sections first means a file that lacks one still yields a non-null
            // section after loading. When the element is present, XmlSerializer assigns the
            // section it reads in place of this one.
            Mqtt = new MqttConnectSchema();
            ThingSpeak1 = new ThingSpeakSetup();
            ThingSpeak2 = new ThingSpeakSetup();
            ThingSpeak3 = new ThingSpeakSetup();
            // VoicePlayer gets its own initialized defaults regardless of the flag passed here.
            VoicePlayer = new VoicePlayerSettings(true);

            // These mirror the DefaultValue(true) on the three sound flags, so omitted elements
            // reload as true.
            MediaSoundOnTaskStart = true;
            MediaSoundOnTaskFinish = true;
            MediaSoundOnTaskError = true;

            // These starting values stay in effect whenever the file lacks the matching element.
            SoftwareUpdateRelMode = UpdateReleaseTypes.Latest;
            SnapshotSchedule = SnapshotScheduleOptions.Daily;

            MqttClientPollMode = MqttClientPollModes.Disabled;
            MqttClientPingMode = MqttClientPingModes.min5;

            // These three match their DefaultValue attributes, so values left out of the XML come
            // back the same on reload.
            TransportMode = TransportModes.Serial;
            SerialName = "Auto";
            DeviceAddress = "255.255.255.255";

            // The parameterless constructor passes false, so deserialized settings keep blank
            // ThingSpeak setups until the XML fills them.
            if (initializeValues)
            {
                // Both equal their types' default values and their DefaultValue attributes.
                DisableNoConnectPopup = false;
                SystemID = 0;

                // Each slot gets a different preset: cell monitor data, shunt data and remote
                // data.
                ThingSpeakSetup.DefaultCellMon(ThingSpeak1);
                ThingSpeakSetup.DefaultShunt(ThingSpeak2);
                ThingSpeakSetup.DefaultRemote(ThingSpeak3);
            }
        }
    }
}
