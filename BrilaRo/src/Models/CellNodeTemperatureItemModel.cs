/*
 * Turns a cell node reading into temperature display values plus a low/high band. Map computes the
 * band from the caller's bounds when the constructor runs.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Data.Models;
using Garlelio.Localization;
using CommunityToolkit.Mvvm.ComponentModel;


namespace BrilaRo.Models
{
    public partial class CellNodeTemperatureItemModel : CellNodeItemModel
    {
        [ObservableProperty]
        DisplayValueModel<decimal> _cellTempDisplayValue = new DisplayValueModel<decimal>("F0", AppResources.Lbl_UnitTemperatureCelsius);
        [ObservableProperty]
        decimal _hiTemp;
        [ObservableProperty]
        decimal _loTemp;
        [ObservableProperty]
        DisplayValueModel<decimal> _bypassTempDisplayValue = new DisplayValueModel<decimal>("F0", AppResources.Lbl_UnitTemperatureCelsius);

        public CellNodeTemperatureItemModel(CellNodeItem item, decimal loTemp = default, decimal hiTemp = default) : base(item)
        {
            Map(item, loTemp, hiTemp);
        }

        internal void Map(CellNodeItem item, decimal loTemp, decimal hiTemp)
        {
            CellTempDisplayValue.Value = (decimal)item.MaxCellTemp;
            BypassTempDisplayValue.Value = (decimal)item.BypassTemp;

            // Map widens the caller's range by 10 on each side. For example, loTemp 20 and hiTemp
            // 35 give LoTemp 10 and HiTemp 45; with the default bounds of 0 the band is -10 to 10.
            Int32 maxDiff = 10;

            LoTemp = loTemp - maxDiff;
            HiTemp = hiTemp + maxDiff;
        }
    }
}
