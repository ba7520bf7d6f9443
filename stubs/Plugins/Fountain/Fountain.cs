// Stands in for the Fountain plug-in: the project imports its namespace and uses none of it.
namespace Fountain
{
    // An empty namespace does not reach other assemblies; a type in it does.
    internal static class NamespaceMarker { }
}
