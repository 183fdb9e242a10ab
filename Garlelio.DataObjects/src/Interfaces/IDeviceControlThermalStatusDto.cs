/*
 * Declares fourteen thermal status flags, seven for cooling and seven for heating in the same
 * order. The order is the on state, the calculated on value, the transition flag, the ambient and
 * cell threshold flags, and the ambient-triggered and cell-triggered flags.
 */
namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceControlThermalStatusDto
{
    bool IsOnStateCool { get; set; }
    bool IsOnCalcCool { get; set; }
    bool IsTransitionCool { get; set; }
    /// <summary>
    /// The has flags keep their lower-case prefix. Renaming them changes the member names that
    /// implementers and callers bind to.
    /// </summary>
    bool hasAmbientTempHi { get; set; }
    bool hasCellsInTempHi { get; set; }
    bool hasAmbientTriggeredCool { get; set; }
    bool hasCellTempTriggeredCool { get; set; }
    bool IsOnStateHeat { get; set; }
    bool IsOnCalcHeat { get; set; }
    bool IsTransitionHeat { get; set; }
    bool hasAmbientTempLo { get; set; }
    bool hasCellsInTempLo { get; set; }
    bool hasAmbientTriggeredHeat { get; set; }
    bool hasCellTempTriggeredHeat { get; set; }
}
