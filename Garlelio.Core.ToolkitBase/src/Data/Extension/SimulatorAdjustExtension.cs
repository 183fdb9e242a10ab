/*
 * Copies all eleven simulator adjustment settings from one ISimulatorAdjustSchema onto another
 * through the interface, so any two implementations can exchange settings. The source is only
 * read, and a null source or target throws NullReferenceException at the first access.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Extension
{
  public static class SimulatorAdjustExtension
  {
    public static void Copy(this ISimulatorAdjustSchema target, ISimulatorAdjustSchema source)
    {
      target.RapidCell = source.RapidCell;
      target.BypassMaxNum = source.BypassMaxNum;
      target.CellVoltTarget = source.CellVoltTarget;
      target.CellVoltDelta = source.CellVoltDelta;
      target.CellTempTarget = source.CellTempTarget;
      target.CellTempDelta = source.CellTempDelta;
      target.ShuntVoltTarget = source.ShuntVoltTarget;
      target.ShuntVoltDelta = source.ShuntVoltDelta;
      target.ShuntAmpTarget = source.ShuntAmpTarget;
      target.ShuntAmpDelta = source.ShuntAmpDelta;
      target.ShuntAmpAuto = source.ShuntAmpAuto;
    }
  }
}
