/*
 * Copies every cooling and heating status flag from one IControlThermalStatusSchema onto another,
 * so the target ends up with the source's thermal control state. The cool group is copied first,
 * then the heat group, which mirrors it one for one. Each line is a plain property assignment with
 * no checks.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ControlThermalStatusExtension
    {
        /// <summary>
        /// Changes the target in place and returns nothing; a null target or source throws on the
        /// first assignment.
        /// </summary>
        public static void Copy(this IControlThermalStatusSchema target, IControlThermalStatusSchema source)
        {
            target.IsOnStateCool          = source.IsOnStateCool;
            target.IsOnCalcCool           = source.IsOnCalcCool;
            target.IsTransitionCool       = source.IsTransitionCool;
            target.hasAmbientTempHi       = source.hasAmbientTempHi;
            target.hasCellsInTempHi       = source.hasCellsInTempHi;
            target.hasAmbientTriggeredCool = source.hasAmbientTriggeredCool;
            target.hasCellTempTriggeredCool= source.hasCellTempTriggeredCool;
            // The heat fields match the cool fields above, with Lo flags in place of Hi.
            target.IsOnStateHeat          = source.IsOnStateHeat;
            target.IsOnCalcHeat           = source.IsOnCalcHeat;
            target.IsTransitionHeat       = source.IsTransitionHeat;
            target.hasAmbientTempLo       = source.hasAmbientTempLo;
            target.hasCellsInTempLo       = source.hasCellsInTempLo;
            target.hasAmbientTriggeredHeat = source.hasAmbientTriggeredHeat; 
            target.hasCellTempTriggeredHeat= source.hasCellTempTriggeredHeat;
        }
    }
} 
