/*
 * Gathers every settings section of one device into a single object for XML serialization,
 * together with the list of cell monitor nodes. The constructor creates an empty instance of each
 * section and an empty node list. The serializer then fills in only the values it finds, so a
 * section missing from the XML stays an empty object rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Data.Schema;

namespace Garlelio.Core.ToolkitBase.Settings
{
    [Serializable()]
    public class WatchMonDeviceSettings
    {
        /// <summary>
        /// Some section types come from the Data.Schema namespace and others, written with the
        /// Types prefix, from Settings.Types.
        /// </summary>
        public SystemSetupSchema System { set; get; }
        public Types.CellGroupSetupSchema CellGroup { set; get; }
        public ShuntSetupSchema Shunt { set; get; }
        public Types.ShuntDeviceSchema ShuntDevice { set; get; }
        public ShuntMetricsSchema ShuntMetrics { set; get; }
        public ExpansionSetupSchema Expansion { set; get; }
        public Types.CommsChSetupSchema CommsCh { set; get; }
        public TimeSyncSetupSchema TimeSync { set; get; }
        /// <summary>
        /// MqttProp is left out of the XML, so a loaded object keeps the empty instance the
        /// constructor made.
        /// </summary>
        [XmlIgnore()]
        public MqttPropSetupSchema? MqttProp { get; set; }
        public MqttTimingSetupSchema MqttTiming { set; get; }
        public ControlCriticalSetupSchema Critical { set; get; }
        public Types.ControlChargeSetupSchema Charge { set; get; }
        public ControlDischargeSetupSchema Discharge { set; get; }
        public ControlThermalSetupSchema Thermal { set; get; }
        public ControlRemoteSetupSchema Remote { set; get; }
        public ControlSchedulerSetupSchema Scheduler { set; get; }
        public ControlSocLimitSetupSchema SocLimit { set; get; }
        public LifetimeMetricsSchema Lifetime { set; get; }

        /// <summary>
        /// Each node is written as an Item element inside CellNodes, in list order;
        /// CellmonDeviceItem's comparison can sort the list by node ID.
        /// </summary>
        [XmlArrayItem("Item")]
        public List<Types.CellmonDeviceItem> CellNodes { set; get; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; it chains to the other one so every
        /// section exists before values are read.
        /// </summary>
        public WatchMonDeviceSettings() : this(false) { }

        public WatchMonDeviceSettings(bool initializeValues)
        {
            System = new SystemSetupSchema();
            CellGroup = new Types.CellGroupSetupSchema();
            Shunt = new ShuntSetupSchema();
            ShuntDevice = new Types.ShuntDeviceSchema();
            ShuntMetrics = new ShuntMetricsSchema();
            Expansion = new ExpansionSetupSchema();
            CommsCh = new Types.CommsChSetupSchema();
            TimeSync = new TimeSyncSetupSchema();
            MqttProp = new MqttPropSetupSchema();
            MqttTiming = new MqttTimingSetupSchema();
            Critical = new ControlCriticalSetupSchema();
            Remote = new ControlRemoteSetupSchema();
            Charge = new Types.ControlChargeSetupSchema();
            Discharge = new ControlDischargeSetupSchema();
            Thermal = new ControlThermalSetupSchema();
            Scheduler = new ControlSchedulerSetupSchema();
            SocLimit = new ControlSocLimitSetupSchema();
            Lifetime = new LifetimeMetricsSchema();
            CellNodes = new List<Types.CellmonDeviceItem>();
        }
    }
}
