/*
 * Android application entry point that builds the MAUI app by delegating creation to
 * MauiProgram.CreateMauiApp.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Runtime;
using Garlelio.Core.Communication;
using Garlelio.Core.ToolkitBase.Core.Types.Internal;
using Garlelio.Core.ToolkitBase.Observables;
using BrilaRo.Enums;
using BrilaRo.Platforms.Android.Services;
using BrilaRo.Services;
using BrilaRo.ViewModels.Cells;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Prism.Ioc;

namespace BrilaRo;

[Application]
public class MainApplication : MauiApplication
{
    /// <summary>
    /// Android's runtime uses this (IntPtr, JniHandleOwnership) constructor to wrap the Java-side
    /// application object; it only forwards to the base.
    /// </summary>
    public MainApplication(IntPtr handle, JniHandleOwnership ownership)
        : base(handle, ownership)
    {
    }


    /// <summary>
    /// MauiApplication calls this during startup, so the app's services and pages are configured in
    /// MauiProgram rather than here.
    /// </summary>
    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();

}
