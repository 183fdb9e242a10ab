/*
 * Declares a contract made up only of settable boolean flags, with no methods, so whatever sets or
 * reads these flags decides what they mean. The flags fall into groups by prefix: three Is- states
 * first, then has- conditions for cells, supply, ambient and shunt readings, then two more Is-
 * flags.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IControlCriticalStatusSchema
    {
        /// <summary>
        /// IsBattOkState and IsBattOkCalc are separate settable values, so the contract lets them
        /// disagree; nothing here keeps them in step.
        /// </summary>
        bool IsBattOkState { get; set; }
        bool IsBattOkCalc { get; set; }
        bool IsTransition { get; set; }

        bool hasCellsOverdue { get; set; }
        bool hasCellsInVoltLo { get; set; }
        bool hasCellsInVoltHi { get; set; }
        bool hasCellsInTempLo { get; set; }
        bool hasCellsInTempHi { get; set; }

        bool hasSupplyVoltLo { get; set; }
        bool hasSupplyVoltHi { get; set; }

        bool hasAmbientTempLo { get; set; }
        bool hasAmbientTempHi { get; set; }

        bool hasShuntLoVolt { get; set; }
        bool hasShuntHiVolt { get; set; }
        bool hasShuntLoIdleVolt { get; set; }


        bool hasShuntPeakCharge { get; set; }
        bool hasShuntPeakDischg { get; set; }


        bool IsCriticalRecovery { get; set; }
        bool IsCriticalPrecharge { get; set; }

    }
}
