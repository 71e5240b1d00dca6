// The view-model provider (SmartBrowserMainViewModelProvider) imports this namespace; a namespace
// exists only through a type in it. Nothing in the namespace is used: the browser loads types through
// the DAL's FamilyModelManager.
namespace DrataRo.SmartBrowser.BusinessLogic.FamilyLoadManagers
{
    /// <summary>
    /// Holds the namespace in the assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
