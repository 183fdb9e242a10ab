/*
 * Holds four receive timestamps for a cell node and a DisableRefresh flag. Each timestamp starts
 * at DateTime.MinValue and is set through SetField, and Clear sets all four back to MinValue
 * without touching DisableRefresh.
 */
using System;
using System.Xml.Schema;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class CellNodeStatus : SchemaNotify
    {
        private DateTime _collectRxTime1 = DateTime.MinValue;
        private DateTime _collectRxTime2 = DateTime.MinValue;
        private DateTime _collectRxTime3 = DateTime.MinValue;
        private DateTime _collectRxTime4 = DateTime.MinValue;
        /// <summary>
        /// A plain auto-property that does not pass through SetField and is left unchanged by
        /// Clear.
        /// </summary>
        public bool DisableRefresh { get; set; }

        public DateTime CollectRxTime1
        {
            get { return _collectRxTime1; }
            set { SetField(ref _collectRxTime1, value); }
        }

        public DateTime CollectRxTime2
        {
            get { return _collectRxTime2; }
            set { SetField(ref _collectRxTime2, value); }
        }

        public DateTime CollectRxTime3
        {
            get { return _collectRxTime3; }
            set { SetField(ref _collectRxTime3, value); }
        }

        public DateTime CollectRxTime4
        {
            get { return _collectRxTime4; }
            set { SetField(ref _collectRxTime4, value); }
        }

        /// <summary>
        /// Resets only the four timestamps, assigning each through its property setter rather than
        /// writing the backing field directly.
        /// </summary>
        public void Clear()
        {
            CollectRxTime1 = DateTime.MinValue;
            CollectRxTime2 = DateTime.MinValue;
            CollectRxTime3 = DateTime.MinValue;
            CollectRxTime4 = DateTime.MinValue;
        }
    }
}
