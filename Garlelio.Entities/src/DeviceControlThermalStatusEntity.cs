/*
 * Holds bool status flags for cooling and heating in parallel sets: on state, calculated on,
 * transition, and which of ambient or cell temperatures is out of range or triggered the action.
 */
namespace Garlelio.Entities
{
    public class DeviceControlThermalStatusEntity
    {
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
    }
}
