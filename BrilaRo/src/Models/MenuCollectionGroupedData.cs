/*
 * Groups menu items under a header built from a MenuItemType's description, and tracks whether any
 * item in the group is selected.
 */
using System.Collections.Generic;
using System.Linq;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BrilaRo.Models;

public partial class MenuCollectionGroupedData : ObservableObject
{
    [ObservableProperty]
    private string _key;

    [ObservableProperty]
    private List<MenuItemModel> _items;

    [ObservableProperty]
    private bool _isSelected;

    public MenuCollectionGroupedData(MenuItemType key, MenuItemModel[] items)
    {
        Key = EnumHelper.GetDescription(key);
        // The array is copied into a new list, so later changes to the array do not alter Items.
        Items = new List<MenuItemModel>(items);
    }

    /// <summary>
    /// Must be called after items change selection, because IsSelected is not kept in sync on its
    /// own. An empty group gives false.
    /// </summary>
    internal void UpdateSelection()
    {
        IsSelected = Items.Any(x => x.IsSelected);
    }
}
