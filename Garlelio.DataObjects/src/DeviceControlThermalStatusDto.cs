/*
 * Records the current state of cooling and heating control as boolean flags: whether each is on,
 * its calculated state, whether it is in transition, and which high or low ambient or cell
 * temperature conditions are present or have triggered it. The table is named after the class.
 */
using Garlelio.Common.Extensions;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    public class DeviceControlThermalStatusDto : DataObjectBase, IDeviceControlThermalStatusDto
    {
        [PrimaryKey]
        public override int Id { set; get; }

        public bool IsOnStateCool { get; set; }

        public bool IsOnCalcCool { get; set; }

        public bool IsTransitionCool { get; set; }

        public bool hasAmbientTempHi { get; set; }

        public bool hasCellsInTempHi { get; set; }

        public bool hasAmbientTriggeredCool { get; set; }

        public bool hasCellTempTriggeredCool { get; set; }


        public bool IsOnStateHeat { get; set; }

        public bool IsOnCalcHeat { get; set; }

        public bool IsTransitionHeat { get; set; }

        public bool hasAmbientTempLo { get; set; }

        public bool hasCellsInTempLo { get; set; }

        public bool hasAmbientTriggeredHeat { get; set; }

        public bool hasCellTempTriggeredHeat { get; set; }

        /// <summary>
        /// Copying is left to the Map called on the argument.
        /// </summary>
        public void Map(IDeviceControlThermalStatusDto dto)
        {
            dto.Map(this);
        }
    }
}
