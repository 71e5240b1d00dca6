using Autodesk.Revit.UI;

namespace DrataRo.ElementExtentions
{
    /// <summary>
    /// The Revit user interface one browser works in, handed to every view model, reader and manager
    /// built for it so that they all act on the same application and its active document.
    /// </summary>
    public class DocumentContainer
    {
        public DocumentContainer(UIApplication uiApp)
        {
            UiApp = uiApp;
        }

        /// <summary>
        /// Revit's user interface application.
        /// </summary>
        public UIApplication UiApp { get; }
    }
}
