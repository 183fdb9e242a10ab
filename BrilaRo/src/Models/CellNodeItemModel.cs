/*
 * Base for the cell node models: it keeps the source CellNodeItem, which only this constructor can
 * set, and exposes the item's node ID as an observable int.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BrilaRo.Models
{
    public partial class CellNodeItemModel : ObservableObject
    {
        [ObservableProperty]
        int _nodeID;
        public CellNodeItem CellNodeItem
        {
            get;
            private set;
        }

        public CellNodeItemModel(CellNodeItem item)
        {
            CellNodeItem = item;
            NodeID = (int)item.NodeID;
        }
    }
}
