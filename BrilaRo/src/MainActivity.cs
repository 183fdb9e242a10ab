/*
 * Declares the Android launcher activity. Each back press is sent as a RequestBackModel message
 * through the default messenger. BackPress is a back callback that holds the activity and a
 * counter field.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Activity;
using BrilaRo.Models;
using CommunityToolkit.Mvvm.Messaging;

namespace BrilaRo;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true,
          ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode |
                                 ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
    }

    public override void OnBackPressed()
    {
        // The base method is not called, so the default back behaviour does not run here.
        // Recipients of the message decide what back does.
        WeakReferenceMessenger.Default.Send(new RequestBackModel());
    }
}

internal class BackPress : OnBackPressedCallback
{
    readonly MainActivity activity;
    long backPressed;

    /// <summary>
    /// Passing true to the base constructor creates the callback already enabled.
    /// </summary>
    public BackPress(MainActivity activity) : base(true)
    {
        this.activity = activity;
    }

    public override void HandleOnBackPressed()
    {
        var nav = Microsoft.Maui.Controls.Application.Current?.MainPage?.Navigation;
    }
}
