/*
 * Declares an entry control built on BorderedEntry that adds a bindable NoPadding flag.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Primitives;

namespace BrilaRo.Controls;

public class NoBorderEntry : BorderedEntry
{
    /// <summary>
    /// Defaults to true, so the flag is on unless a consumer sets it false.
    /// </summary>
    public static readonly BindableProperty NoPaddingProperty = BindableProperty.Create(nameof(NoPadding), typeof(bool), typeof(BorderedEntry), true);

    public bool NoPadding
    {
        get => Convert.ToBoolean(GetValue(NoPaddingProperty));
        set => SetValue(NoPaddingProperty, value);
    }
}
