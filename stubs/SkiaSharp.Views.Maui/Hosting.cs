// Stand-in for SkiaSharp.Views.Maui: UseSkiaSharp (Controls.Hosting), SKCanvasViewHandler (Handlers), and the namespaces the app imports.
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;

namespace SkiaSharp.Views.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        /// <summary>No canvas views are registered by the app itself; the builder is returned for chaining.</summary>
        public static MauiAppBuilder UseSkiaSharp(this MauiAppBuilder builder) => builder;
    }
}

namespace SkiaSharp.Views.Maui.Handlers
{
    /// <summary>Element handler for canvas-drawn views; with no platform here its platform view is a plain object.</summary>
    public class SKCanvasViewHandler : ViewHandler<IView, object>
    {
        public SKCanvasViewHandler() : base(ViewMapper)
        {
        }

        protected override object CreatePlatformView() => new object();
    }
}

namespace SkiaSharp.Views.Maui { internal static class NamespaceMarker { } }

namespace SkiaSharp { internal static class NamespaceMarker { } }
