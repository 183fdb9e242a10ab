/*
 * Holds thermal control setup in one row with a cooling half and a heating half. Each half has a
 * control mode, start and stop timer intervals, cell and ambient trigger and cutout temperatures,
 * and monitor switches. The attribute sets the table name equal to the class name.
 */
using System;
using Garlelio.Common.Extensions;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("DeviceControlThermalSetupDto")]
    public class DeviceControlThermalSetupDto : DataObjectBase, IDeviceControlThermalSetupDto
    {
        [PrimaryKey]
        public override int Id { set; get; }

        // Cool Mode

        public ControlModes ControlModeCool { get; set; }

        /// <summary>
        /// Timer intervals are unsigned 32-bit values, so they cannot be negative.
        /// </summary>
        public UInt32 StopTimerIntervalCool { get; set; }

        public UInt32 StartTimerIntervalCool { get; set; }

        /// <summary>
        /// Cool and heat thresholds are sbyte, so they range from -128 to 127.
        /// </summary>
        public sbyte HiCellTemp { get; set; }

        public sbyte HiAmbientTemp { get; set; }

        public sbyte HiCellTempCutout { get; set; }

        public sbyte HiAmbientCutout { get; set; }

        public bool MonitorHiCellTemp { set; get; }

        public bool MonitorHiAmbient { set; get; }

        public bool MonitorInBypass { set; get; }

        // Heat Mode

        public ControlModes ControlModeHeat { get; set; }

        public UInt32 StopTimerIntervalHeat { get; set; }

        public UInt32 StartTimerIntervalHeat { get; set; }

        public sbyte LoCellTemp { get; set; }

        public sbyte LoAmbientTemp { get; set; }

        public sbyte LoCellTempCutout { get; set; }

        public sbyte LoAmbientCutout { get; set; }

        public bool MonitorLoCellTemp { set; get; }

        public bool MonitorLoAmbient { set; get; }


        /// <summary>
        /// Delegates to the interface value's Map, passing this row.
        /// </summary>
        public void Map(IDeviceControlThermalSetupDto dto)
        {
            dto.Map(this);
        }
    }
}
