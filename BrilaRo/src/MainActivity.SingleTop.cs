/*
 * Declares the app's launcher activity, which hands all of its startup work to the MAUI base
 * activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using BrilaRo.Platforms.Android.Services;
using Prism.Ioc;
using Android.Util;
using Android.Views;
using Microsoft.Maui;
using Android.Runtime;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Android.Widget;

namespace BrilaRo;

/// <summary>
/// SingleTop reuses the instance already on top of the task instead of stacking a new one. The
/// listed configuration changes are handled in place, so rotation, resizing, theme or density
/// changes don't recreate the activity.
/// </summary>
[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
    }

}
