// Files of 001 and 005 import this namespace; a namespace exists only through a type in it. Their
// factories come from DrataRo.Repository.Data.Factory.Interfaces.
namespace DrataRo.Repository.Data.Factory
{
    /// <summary>
    /// Holds the namespace in the assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
