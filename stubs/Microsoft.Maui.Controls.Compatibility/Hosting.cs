// Stand-in for Microsoft.Maui.Controls.Compatibility: UseMauiCompatibility, and the Handlers.Compatibility namespace absent from net10.0.
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui.Controls.Compatibility.Hosting
{
    public static class AppHostBuilderExtensions
    {
        /// <summary>No compatibility renderers exist on net10.0; the builder is returned for chaining.</summary>
        public static MauiAppBuilder UseMauiCompatibility(this MauiAppBuilder builder) => builder;
    }
}

namespace Microsoft.Maui.Controls.Handlers.Compatibility { internal static class NamespaceMarker { } }
