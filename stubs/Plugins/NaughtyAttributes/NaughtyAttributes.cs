// Stands in for the NaughtyAttributes editor plug-in: the project imports its namespace and uses none of it.
namespace NaughtyAttributes
{
    /// <summary>A namespace without a type is not seen from other assemblies.</summary>
    internal class NamespaceMarker
    {
    }
}
