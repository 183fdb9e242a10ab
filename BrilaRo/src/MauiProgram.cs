using System.Diagnostics;
using System.IO;
using System.Runtime;
#if ANDROID
using Android.Content;
using Android.Runtime;
using Android.Views;
using BrilaRo.Platforms.Android;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
#endif
using BrilaRo.Controls;
using BrilaRo.Platforms;
using BrilaRo.ViewModels;
using CommunityToolkit.Maui;
using epj.ProgressBar.Maui;
using Mapster;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Compatibility.Hosting;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.LifecycleEvents;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Navigation.Xaml;
using SkiaSharp.Views.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using Path = System.IO.Path;
using View = Microsoft.Maui.Controls.View;

namespace BrilaRo;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        // Order matters here. UseMauiApp sets the root app type before the other features are
        // layered on.
        var builder = MauiApp.CreateBuilder(true)
                             .UseMauiApp<App>()
                             .UseSkiaSharp()
                             .UsePrism(PrismStartup.Configure)
                             .UseMauiCommunityToolkit()
                             .UseMauiCompatibility()
                             .UseProgressBar()
                             .ConfigureFonts(fonts =>
                              {
                                  // The aliases carry the weight number, such as Inter100 or
                                  // Inter900, and styles must refer to fonts by these aliases.
                                  // Each file name must match a bundled font.
                                  fonts.AddFont("Inter-Thin-100.ttf", "Inter100");
                                  fonts.AddFont("Inter-ExtraLight-200.ttf", "Inter200");
                                  fonts.AddFont("Inter-Light-300.ttf", "Inter300");
                                  fonts.AddFont("Inter-Regular-400.ttf", "Inter400");
                                  fonts.AddFont("Inter-Medium-500.ttf", "Inter500");
                                  fonts.AddFont("Inter-SemiBold-600.ttf", "Inter600");
                                  fonts.AddFont("Inter-Bold-700.ttf", "Inter700");
                                  fonts.AddFont("Inter-ExtraBold-800.ttf", "Inter800");
                                  fonts.AddFont("Inter-Black-900.ttf", "Inter900");
                              })
                             .ConfigureLifecycleEvents(events =>
                              {
#if ANDROID
                                  events.AddAndroid(android =>
                                  {
                                      // Runs every time an activity is created, so a recreated
                                      // activity gets the colour again.
                                      android.OnCreate((activity, bundle) => ApplyStatusBarColor(activity));
                                  });
#endif
                              });

        TrustProvider.Register();

        AddHandlers();

        InitAppCenter();

        return builder.Build();
    }

    static void AddHandlers()
    {
        // This mapping runs for every element, so the type check limits it to BorderedEntry.
        Microsoft.Maui.Handlers.ElementHandler.ElementMapper.AppendToMapping("BorderedEntry", (handler, view) =>
        {
            if (view is BorderedEntry)
            {
                EntryMapper.Map(handler, view);
            }
        });
    }

    private static void InitAppCenter()
    {
        // One semicolon-separated entry per platform. Analytics and Crashes both start here,
        // before Build.
        AppCenter.Start("android=ANDROID_APP_SECRET;" +
                        "ios=IOS_APP_SECRET;",
                        typeof(Analytics), typeof(Crashes));
    }

#if ANDROID
    internal static void ApplyStatusBarColor(Android.App.Activity activity)
    {
        // Android applies SetStatusBarColor only when the status bar is not translucent and the
        // window draws the system bar backgrounds. Both flags must be set before the colour call.
        activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
        activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
        activity.Window.SetStatusBarColor(Microsoft.Maui.Graphics.Color.FromArgb("#000B33").ToAndroid());
    }
#endif
}
