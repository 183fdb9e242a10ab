/*
 * Defines a menu entry drawn as a Border, with bindable text, icon and active state. LabelText and
 * IconImage come from the XAML that InitializeComponent loads. When IsActive changes, the static
 * callback restyles the control in place: it swaps its style class, sets the label colour and font
 * weight, and gives the icon a fresh tint.
 */
using System;
using System.Collections.Generic;

using BrilaRo.Helpers;
using BrilaRo.Resources.Themes;

using CommunityToolkit.Maui.Behaviors;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using static BrilaRo.Resources.Themes.Colors;

namespace BrilaRo.Controls;

public partial class MenuItemControl : Border
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItemControl), string.Empty);
    public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(MenuItemControl));

    /// <summary>
    /// Only a change of value runs OnIsActiveChanged, so leaving the default false applies no
    /// styling from this callback.
    /// </summary>
    public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(MenuItemControl), false, propertyChanged: OnIsActiveChanged);

    public MenuItemControl()
    {
        InitializeComponent();
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ImageSource Icon
    {
        get => (ImageSource)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public bool IsActive
    {
        get => Convert.ToBoolean(GetValue(IsActiveProperty));
        set => SetValue(IsActiveProperty, value);
    }

    static void OnIsActiveChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is MenuItemControl menuItemControl)
        {
            bool isActive = Convert.ToBoolean(newValue);
            // The icon tint starts as DefaultMenuIconColor and becomes White only in the active
            // branch.
            Color tintColor = (Color)ResourceHelpers.FindResource(menuItemControl, nameof(DefaultMenuIconColor));

            if (isActive)
            {
                // Assigning a new one-item list replaces any earlier class, so the active and
                // inactive classes never both apply.
                menuItemControl.StyleClass = new List<string> { "menu-item-active" };
                menuItemControl.LabelText.TextColor = (Color)ResourceHelpers.FindResource(menuItemControl, nameof(White));
                menuItemControl.LabelText.FontFamily = "Inter500";

                tintColor = (Color)ResourceHelpers.FindResource(menuItemControl, nameof(White));
            }
            else
            {
                menuItemControl.StyleClass = new List<string> { "menu-item-inactive" };
                menuItemControl.LabelText.TextColor = (Color)ResourceHelpers.FindResource(menuItemControl, nameof(Gray3));
                menuItemControl.LabelText.FontFamily = "Inter400";
            }

            // Clearing first keeps just one tint behaviour on the icon; otherwise each toggle
            // would stack another IconTintColorBehavior.
            menuItemControl.IconImage.Behaviors.Clear();

            IconTintColorBehavior tintColorBehavior = new() { TintColor = tintColor };
            menuItemControl.IconImage.Behaviors.Add(tintColorBehavior);
        }
    }
}
