/*
 * Holds one cell group's setup as a single SQLite row: voltage and temperature bands, bypass
 * limits, node ranges and the cell monitor type. With no Table attribute, sqlite-net names the
 * table after the class. Map hands the copying to a Map call on the interface value.
 */
using System;
using Garlelio.Common.Extensions;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    public class DeviceCellGroupSetupDto : DataObjectBase, IDeviceCellGroupSetupDto
    {
        /// <summary>
        /// Redeclares the key with PrimaryKey only; the base property's AutoIncrement is not
        /// repeated on this override.
        /// </summary>
        [PrimaryKey]
        public override int Id { set; get; }

        public BattTypes BattTypeID { set; get; }

        public UInt16 FirstNodeID { set; get; }

        public UInt16 LastNodeID { set; get; }

        public decimal NomCellVolt { set; get; }

        public decimal LoCellVolt { set; get; }

        public decimal HiCellVolt { set; get; }

        public decimal BypassVoltLevel { set; get; }

        public decimal BypassAmpLimit { set; get; }

        /// <summary>
        /// Temperature limits are sbyte, so each value must fit between -128 and 127.
        /// </summary>
        public sbyte BypassTempLimit { set; get; }

        public sbyte LoCellTemp { set; get; }

        public sbyte HiCellTemp { set; get; }

        public sbyte LoIgnoreTemp { set; get; }

        public UInt16 RawSleepVolt { set; get; }

        public bool AllowEntireRange { set; get; }

        public UInt16 EntireFirstNodeID { set; get; }

        public UInt16 EntireLastNodeID { set; get; }

        public bool DiffNomCellsInSeries { set; get; }

        public UInt16 NomCellsInSeries { set; get; }

        public bool PreloadInitRange { set; get; }

        public bool ReducedBalTime { set; get; }

        public CellMonTypes CellMonTypeID { set; get; }

        public decimal BypassImpedance { set; get; }

        public BypassExtraModes BypassExtraMode { set; get; }

        public UInt16 BypassExtraInterval { set; get; }

        public decimal BypassLoVoltCutout { set; get; }

        public decimal BypassShuntChargeLimit { set; get; }

        public decimal BypassShuntDischgLimit { set; get; }

        public decimal BypassShuntSocLo { set; get; }

        public decimal BypassCellVoltBanding { set; get; }

        public decimal BypassCellVoltDiff { set; get; }

        public UInt16 BypassStableInterval { set; get; }

        public decimal BypassExtraAmpLimit { set; get; }

        /// <summary>
        /// Passes this row to the Map on the given interface value, so which fields get copied is
        /// decided there, not here.
        /// </summary>
        public void Map(IDeviceCellGroupSetupDto dto)
        {
            dto.Map(this);
        }
    }
}
