/*
 * Maps a cell node reading into voltage view state. Map sets status, bypass current and voltage
 * figures, and the generated change notifications make StatusColor refresh whenever BypassAmp or
 * Status changes.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using Garlelio.Localization;
using BrilaRo.Helpers;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Graphics;

namespace BrilaRo.Models
{
    public partial class CellNodeVoltageItemModel : CellNodeItemModel
    {
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(StatusColor))]
        decimal _bypassAmp;
        [ObservableProperty]
        decimal _voltDiff;
        [ObservableProperty]
        decimal _voltLVA;
        [ObservableProperty]
        decimal _voltHVA;
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(StatusColor))]
        NodeStatuses _status;
        /// <summary>
        /// The colour is picked from BypassAmp alone: any positive current gives the Accent5
        /// resource, zero or below gives Gray8. The result is cast to Color, so each resource must
        /// hold one.
        /// </summary>
        public Color StatusColor => BypassAmp > 0 ? (Color)ResourceHelpers.FindResource("Accent5") : (Color)ResourceHelpers.FindResource("Gray8");
        [ObservableProperty]
        DisplayValueModel<decimal> _voltDisplayValue = new DisplayValueModel<decimal>("F2", AppResources.Lbl_UnitVoltage);

        /// <summary>
        /// The visual of the cell rows' grid (the list item template sets it): the platform default.
        /// </summary>
        public static IVisual GridVisual { get; } = VisualMarker.Default;

        public CellNodeVoltageItemModel(CellNodeItem item) : base(item)
        {
            Map(item);
        }

        internal void Map(CellNodeItem item)
        {
            Status = item.Status;
            BypassAmp = item.BypassAmp;
            VoltDisplayValue.Value = item.MinCellVolt;
            // The spread between the node's highest and lowest cell, for example 3.35 - 3.30 =
            // 0.05; the displayed voltage is the minimum.
            VoltDiff = item.MaxCellVolt - item.MinCellVolt;
            VoltLVA = item.LoCellVolt;
            VoltHVA = item.HiCellVolt;
        }
    }
}
