/*
 * One session history entry: its collection time, an ID and time, operating state and a
 * ControlLogic byte, cell voltage and average temperature figures, state of charge, shunt readings
 * and the count of cells in bypass.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IQuickSessionHistorySchema
    {
        DateTime CollectRxTime { get; set; }
        /// <summary>
        /// hasData has only a getter, so implementers must derive it and callers cannot set it.
        /// </summary>
        bool hasData { get; }

        ushort ID { get; set; }
        DateTime Time { get; set; }

        SysOpStates OpState { get; set; }
        byte ControlLogic { get; set; }

        decimal MinCellVolt { get; set; }

        decimal MaxCellVolt { get; set; }

        decimal AvgCellVolt { get; set; }

        sbyte AvgCellTemp { get; set; }

        decimal SocHiRes { get; set; }

        decimal ShuntVolt { get; set; }
        decimal ShuntAmp { get; set; }

        byte NumOfCellsInBypass { get; set; }

    }
}
