/*
 * Provides the UseProgressBar builder extension. It registers ProgressBarHandler for ProgressBar
 * and returns the same builder, so calls can chain.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using SkiaSharp.Views.Maui.Handlers;

namespace epj.ProgressBar.Maui
{
    public static class Registration
    {
        public static MauiAppBuilder UseProgressBar(this MauiAppBuilder builder)
        {
            builder.ConfigureMauiHandlers(h =>
            {
                h.AddHandler<ProgressBar, ProgressBarHandler>();
            });

            return builder;
        }
    }
}
