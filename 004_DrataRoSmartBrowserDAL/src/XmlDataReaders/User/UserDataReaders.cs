// The options screen imports this namespace from another assembly, which sees a namespace only
// through a public type in it (reference assemblies leave internal types out). It must hold no
// type named User: that would clash with the cloud user model the screen uses.
namespace DrataRo.SmartBrowser.DAL.XmlDataReaders.User
{
    /// <summary>
    /// Holds the namespace in the assembly's metadata.
    /// </summary>
    public static class NamespaceMarker
    {
    }
}
