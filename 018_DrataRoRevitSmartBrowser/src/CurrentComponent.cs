using Ac.Products;
using DrataRo.Utilities.AppDomainUtils;

namespace DrataRo.Revit.SmartBrowser
{
    /// <summary>
    /// The running component (product), as named in the session's ConfigAppDomain values.
    /// </summary>
    public static class CurrentComponent
    {
        /// <summary>
        /// The component, with the display name dialogs and reports show as their title.
        /// </summary>
        public static Component Component
        {
            get { return new Component { DisplayName = ConfigAppDomain.GetComponentDisplayName() }; }
        }
    }
}
