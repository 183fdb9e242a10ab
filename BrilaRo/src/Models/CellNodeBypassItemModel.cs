/*
 * Presents one cell node's bypass readings as bindable properties. The base constructor stores the
 * item and its node ID, then Map copies the bypass amperage, its limit, session amp-hours and both
 * bypass temperatures into these fields.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Data.Models;
using Garlelio.Localization;
using BrilaRo.Helpers;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BrilaRo.Models
{
    public partial class CellNodeBypassItemModel : CellNodeItemModel
    {
        [ObservableProperty]
        DisplayValueModel<decimal> _bypassAmpDisplayValue = new DisplayValueModel<decimal>("F2", AppResources.Lbl_UnitCurrentAmpere);
        [ObservableProperty] 
        decimal _bypassAmpLimit;
        [ObservableProperty]
        DisplayValueModel<decimal> _bypassSessionAhDisplayValue = new DisplayValueModel<decimal>("F1", AppResources.Lbl_UnitCurrentAmpere);
        [ObservableProperty]
        decimal _bypassTemp;
        [ObservableProperty]
        decimal _bypassTempLimit;

        public CellNodeBypassItemModel(CellNodeItem item) : base(item)
        {
            Map(item);
        }

        internal void Map(CellNodeItem item)
        {
            BypassAmpDisplayValue.Value = item.BypassAmp;
            BypassAmpLimit = item.BypassAmpLimit;
            BypassSessionAhDisplayValue.Value = item.BypassSessionAh;
            // Both temperatures are cast to decimal, while the amperage values are assigned as
            // they come. Map leaves the base's stored item and NodeID as the constructor set them.
            BypassTemp = (decimal)item.BypassTemp;
            BypassTempLimit = (decimal)item.BypassTempLimit;
        }
    }
}
