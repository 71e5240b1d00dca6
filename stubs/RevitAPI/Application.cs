// Stand-in for Revit's application objects (Autodesk.Revit.UI.UIControlledApplication,
// Autodesk.Revit.ApplicationServices.ControlledApplication): what the add-in is handed at start.
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The application as an add-in sees it while Revit starts: here the library paths (Places).
    /// </summary>
    public partial class ControlledApplication
    {
        private Dictionary<string, string> _libraryPaths = new Dictionary<string, string>();

        /// <summary>
        /// Returns a copy; changes take effect through SetLibraryPaths.
        /// </summary>
        public IDictionary<string, string> GetLibraryPaths()
        {
            return new Dictionary<string, string>(_libraryPaths);
        }

        public void SetLibraryPaths(IDictionary<string, string> paths)
        {
            _libraryPaths = new Dictionary<string, string>(paths);
        }
    }
}

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Handed to an external application's OnStartup and OnShutdown.
    /// </summary>
    public partial class UIControlledApplication
    {
        public ControlledApplication ControlledApplication { get; } = new ControlledApplication();
    }
}
