// Stand-in for Prism.Core's Prism.Mvvm namespace: a file imports the namespace and uses nothing in
// it; a namespace exists only through a type in it.
namespace Prism.Mvvm
{
    /// <summary>
    /// Holds the namespace in the assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
