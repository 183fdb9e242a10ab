// Stand-in for Prism.Maui: the small namespaces the app names (page lifecycle, event aggregator type, and namespaces only imported).
namespace Prism.AppModel
{
    public interface IPageLifecycleAware
    {
        void OnAppearing();
        void OnDisappearing();
    }
}

namespace Prism.Events
{
    /// <summary>Only passed around by the app (no member is called); registered so constructors taking it resolve.</summary>
    public interface IEventAggregator { }

    internal sealed class EventAggregator : IEventAggregator { }
}

// Namespaces the app only imports.
namespace Prism.Commands { internal static class NamespaceAnchor { } }
namespace Prism.DryIoc { internal static class NamespaceAnchor { } }
namespace Prism.Navigation.Xaml { internal static class NamespaceAnchor { } }
