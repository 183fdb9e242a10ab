// Stand-in for LiveChartsCore: the namespace LiveChartsCore.Measure, which the app imports without using a type from it.
namespace LiveChartsCore.Measure { internal static class NamespaceMarker { } }
