// Stands in for the engine: namespaces that the code imports but takes nothing from.
// An empty namespace does not reach other assemblies; a type in it does.
namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker { }
}
