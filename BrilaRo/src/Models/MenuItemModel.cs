/*
 * Defines a selectable menu entry named from its MenuSubItemType description, plus a named list of
 * such entries for grouped display.
 */
using System.Collections.Generic;
using Garlelio.Common.Enums;
using Garlelio.Core.ToolkitBase.Data.Types;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BrilaRo.Models;

public partial class MenuItemModel : ObservableObject
{
    [ObservableProperty]
    private MenuSubItemType _subItemType;

    [ObservableProperty]
    private string _name;

    [ObservableProperty]
    private bool _isSelected;

    [ObservableProperty]
    private string _imageSrc;

    public MenuItemModel(MenuSubItemType subItemType = default)
    {
        SubItemType = subItemType;
        Name = EnumHelper.GetDescription(subItemType);
    }

    /// <summary>
    /// A call that passes only the subtype binds to the one-parameter constructor and leaves
    /// ImageSrc null. This constructor always sets ImageSrc, to an empty string by default.
    /// </summary>
    public MenuItemModel(MenuSubItemType subItemType = default, string image = "")
    {
        SubItemType = subItemType;
        Name = EnumHelper.GetDescription(subItemType);
        ImageSrc = image;
    }

    /// <summary>
    /// Changing selection here does not update the owning group until its UpdateSelection runs.
    /// </summary>
    internal void Selected(bool selected)
    {
        IsSelected = selected;
    }
}

/// <summary>
/// Copies the given items into itself and adds a Name for the group header.
/// </summary>
public class GroupedMenuItems : List<MenuItemModel>
{
    public string Name { get; set; }

    public GroupedMenuItems(string name, List<MenuItemModel> items) : base(items)
    {
        Name = name;
    }
}
