// Stand-in for Prism.Core's Prism.Commands namespace: files import the namespace and use nothing in
// it; a namespace exists only through a type in it.
namespace Prism.Commands
{
    /// <summary>
    /// Holds the namespace in the assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
