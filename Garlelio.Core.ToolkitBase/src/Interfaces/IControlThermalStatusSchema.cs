/*
 * Mirrors the setup's two sides as settable flags. The cool group has IsOnStateCool, IsOnCalcCool
 * and IsTransitionCool plus four has- flags for high readings and triggers, and the heat group
 * matches it for low readings. Nothing stops both IsOnState flags being true at once; any such
 * rule belongs to the code that sets them.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlThermalStatusSchema
    {
        bool IsOnStateCool { get; set; }
        bool IsOnCalcCool { get; set; }
        bool IsTransitionCool { get; set; }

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
}
