/*
 * Aggregates one device's data: identity fields, int Conn and Alrt values, state of charge and
 * extreme cell voltages with their cell ids, plus nested setup and status objects for each
 * subsystem.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;

namespace Garlelio.Entities
{
    public class DeviceEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int SerialNumber { get; set; }
        public string Code { get; set; }
        public string CKey { get; set; }

        public int Conn { get; set; }
        public int Alrt { get; set; }
        
        public decimal Soc { get; set; }
        public decimal MinCellVolt { get; set; }
        public decimal MaxCellVolt { get; set; }
        public int MinCellVoltId { get; set; }
        public int MaxCellVoltId { get; set; }

        /// <summary>
        /// Nested objects have no initializer, so each is null until assigned and readers must
        /// handle a missing section.
        /// </summary>
        public DeviceCellStatsEntity CellStats { get; set; }
        public DeviceShuntEntity Shunt { get; set; }
        public DeviceSystemEntity System { get; set; }
        public DeviceExpansionSetupEntity ExpansionSetup { get; set; }
        public DeviceExpansionStatusEntity ExpansionStatus { get; set; }
        public DeviceControlThermalSetupEntity ControlThermalSetup { get; set; }
        public DeviceControlThermalStatusEntity ControlThermalStatus { get; set; }
        public DeviceCellGroupSetupEntity CellGroupSetup { get; set; }
        public DeviceCellGroupStatusEntity CellGroupStatus { get; set; }
        public DeviceCommsChSetupEntity CommsChSetup { get; set; }

        /// <summary>
        /// These four come from Garlelio.Core.ToolkitBase.Data.Schema rather than from entity
        /// classes in this namespace.
        /// </summary>
        public ControlChargeSetupSchema ControlChargeSetup { get; set; }
        public ControlChargeStatusSchema ControlChargeStatus { get; set; }
        public ControlRemoteStatusSchema ControlRemoteStatus { get; set; }
        public ControlRemoteSetupSchema ControlRemoteSetup { get; set; }
    }
}
