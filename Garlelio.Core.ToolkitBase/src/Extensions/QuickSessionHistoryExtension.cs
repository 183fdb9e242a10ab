/*
 * Copies one quick session history entry into another through IQuickSessionHistorySchema. Every
 * property is overwritten, ID included, so target takes on source's identity as well as its
 * readings and CollectRxTime. No equality check is provided for this type.
 */
namespace Garlelio.Core.ToolkitBase.Extensions
{
    using Garlelio.Core.ToolkitBase.Interfaces;

    public static class QuickSessionHistoryExtension
    {
        public static void Copy(this IQuickSessionHistorySchema target, IQuickSessionHistorySchema source)
        {
            target.ID = source.ID;
            target.Time = source.Time;
            target.OpState = source.OpState;
            target.ControlLogic = source.ControlLogic;
            target.MinCellVolt = source.MinCellVolt;
            target.MaxCellVolt = source.MaxCellVolt;
            target.AvgCellVolt = source.AvgCellVolt;
            target.AvgCellTemp = source.AvgCellTemp;
            target.SocHiRes = source.SocHiRes;
            target.ShuntVolt = source.ShuntVolt;
            target.ShuntAmp = source.ShuntAmp;
            target.NumOfCellsInBypass = source.NumOfCellsInBypass;
            target.CollectRxTime = source.CollectRxTime;
        }

    }
}
