// The company library list of the options screen (006 CompanyLibraryRepositoryViewModel) imports
// this namespace from another assembly, which sees a namespace only through a public type in it.
// Nothing in the namespace is used.
namespace DrataRo.SmartBrowser.Models.CleaningOclLibrary
{
    /// <summary>
    /// Holds the namespace in the assembly's metadata.
    /// </summary>
    public static class NamespaceMarker
    {
    }
}
