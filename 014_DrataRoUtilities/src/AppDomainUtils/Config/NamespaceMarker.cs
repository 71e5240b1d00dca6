// 004's cloud configuration repository imports this namespace and uses nothing from it. Another
// assembly sees a namespace only through a public type in it (reference assemblies leave internal
// types out).
namespace DrataRo.Utilities.AppDomainUtils.Config
{
    /// <summary>
    /// Holds the namespace in the assembly's metadata.
    /// </summary>
    public static class NamespaceMarker
    {
    }
}
