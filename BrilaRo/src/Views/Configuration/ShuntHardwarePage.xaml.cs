/*
 * MAUI page code-behind deriving from PageBase; it adds no behaviour beyond loading its XAML
 * layout.
 */
using BrilaRo.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls.Xaml;
using SkiaSharp.Views.Maui;
using SkiaSharp;

namespace BrilaRo.Views.Configuration;

public partial class ShuntHardwarePage : PageBase
{
	public ShuntHardwarePage()
	{
		// Builds the controls declared in XAML, so named elements are null before this call.
		InitializeComponent();
    }
}
