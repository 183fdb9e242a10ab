using System.Text.Json.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// Plain selection flags, one per data bundle; unlike the setup schemas it raises no change
    /// notifications, so bound views do not refresh when these are set.
    /// </summary>
    public class MultiBundleSchema
    {
        #region defined variables
        #endregion defined variables
        /// <summary>
        /// Protocol: comms, internet, updates.
        /// </summary>
        public bool StatusComms { get; set; }
        /// <summary>
        /// Cell Modules, alarams, voltages, temperatures, SoH.
        /// </summary>
        public bool StatusCMU { get; set; }
        /// <summary>
        /// Shunt Modules, alarms, temperature and sensors.
        /// </summary>
        public bool StatusShunt { get; set; }
        /// <summary>
        /// Keyswitch, online, serviced, locked.
        /// </summary>
        public bool StatusRemote { get; set; }
        /// <summary>
        /// Servicing, contol logic, operating state.
        /// </summary>
        public bool StatusLogic { get; set; }
        /// <summary>
        /// Critical session metrics.
        /// </summary>
        public bool Metrics { get; set; }
        /// <summary>
        /// Non-critical status, uploader, controller and expansion realtime.
        /// </summary>
        public bool StatusSlow { get; set; }
        /// <summary>
        /// Miscellaneous status bundle; this flag carries no description of its contents.
        /// </summary>
        public bool StatusMisc { get; set; }
        /// <summary>
        /// Setup of CMU groups, BMS Id, BMS data reference, module type, serial numbers.
        /// </summary>
        public bool HwSystem { get; set; }
        /// <summary>
        /// Setup of CMU group, group id, module model, wire gauge.
        /// </summary>
        public bool HwCellGroup { get; set; }
        /// <summary>
        /// Setup of shunt modules, group id, module model.
        /// </summary>
        public bool HwShunt { get; set; }
        /// <summary>
        /// Setup of expansion, sensors: status and current relay netus.
        /// </summary>
        public bool HwExpansion { get; set; }
        /// <summary>
        /// Setup of communication port(s), uploader.
        /// </summary>
        public bool HwComport { get; set; }
        /// <summary>
        /// Setup of control: under voltage, current.
        /// </summary>
        public bool CtrlCritial { get; set; }
        /// <summary>
        /// Setup of control: charge current, sensor, cell limits, temperature, voltage.  
        /// </summary>
        public bool CtrlCharge { get; set; }
        /// <summary>
        /// Setup of control: discharge current, sensor, cell limits, temperature, voltage.  
        /// </summary>
        public bool CtrlDischarge { get; set; }
        /// <summary>
        /// Setup of thermal control: cell limit, fault enable.
        /// </summary>
        public bool CtrlThermal { get; set; }
        /// <summary>
        /// Setup of remote controls.
        /// </summary>
        public bool CtrlRemote { get; set; }
        /// <summary>
        /// Setup of SoC limits.
        /// </summary>
        public bool CtrlSocLimit { get; set; }
        /// <summary>
        /// Setup of Scheduler entries.
        /// </summary>
        public bool CtrlScheduler { get; set; }
        /// <summary>
        /// Status of cell module by string, section, module, status.
        /// </summary>
        public bool CellNodeStatus { get; set; }
        /// <summary>
        /// Status of cell module by string, section, module, voltage, temperature, SoH, cells in bypass.
        /// </summary>
        public bool CellNodeBypass { get; set; }
        /// <summary>
        /// Status of cell module by string, section, module, packets, errors, ECC.
        /// </summary>
        public bool CellNodeComms { get; set; }
        /// <summary>
        /// Setup of cell modules by string, section, module, capacity, SoH, design, sensors.
        /// </summary>
        public bool CellNodeParam { get; set; }
    }
}
