// Stand-in for CommunityToolkit.Maui: the builder extension the app calls at start.
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    /// <summary>The toolkit's controls need no handlers of their own here; the builder is returned for chaining.</summary>
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
