// Stand-in for the document Revit's user interface works in (Autodesk.Revit.UI.UIApplication
// .ActiveUIDocument). Revit makes a project active when the user opens it; the stand-in's host
// (or a test) does so with ActivateDocument. The session (its Application) keeps it, so every
// UIApplication made over that application sees the same active document.
namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        /// <summary>
        /// Stand-in: the session's active document; null while none is open.
        /// </summary>
        internal UI.UIDocument ActiveUIDocument { get; set; }
    }
}

namespace Autodesk.Revit.UI
{
    public partial class UIApplication
    {
        /// <summary>
        /// The active document; null while none is open.
        /// </summary>
        public UIDocument ActiveUIDocument => Application.ActiveUIDocument;

        /// <summary>
        /// Stand-in: makes the document the active one, as opening it in Revit does.
        /// </summary>
        public UIDocument ActivateDocument(DB.Document document)
        {
            Application.ActiveUIDocument = new UIDocument(document);
            return ActiveUIDocument;
        }
    }
}
