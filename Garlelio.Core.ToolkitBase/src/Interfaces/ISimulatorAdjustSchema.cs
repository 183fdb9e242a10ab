/*
 * Target and delta pairs for cell voltage, cell temperature, shunt voltage and shunt current, plus
 * a bypass count and two switches.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface ISimulatorAdjustSchema
    {
        bool RapidCell { get; set; }

        byte BypassMaxNum { get; set; }

        decimal CellVoltTarget { get; set; }
        decimal CellVoltDelta { get; set; }

        /// <summary>
        /// Temperature target and delta are sbyte values, each limited to -128 to 127.
        /// </summary>
        sbyte CellTempTarget { get; set; }

        sbyte CellTempDelta { get; set; }

        decimal ShuntVoltTarget { get; set; }

        decimal ShuntVoltDelta { get; set; }

        decimal ShuntAmpTarget { get; set; }

        decimal ShuntAmpDelta { get; set; }

        bool ShuntAmpAuto { get; set; }
    }
}
