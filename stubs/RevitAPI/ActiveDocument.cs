// Stand-in for the document Revit's user interface works in (Autodesk.Revit.UI.UIApplication
// .ActiveUIDocument). Revit makes a project active when the user opens it; the stand-in's host
// (or a test) does so with ActivateDocument.
namespace Autodesk.Revit.UI
{
    public partial class UIApplication
    {
        /// <summary>
        /// The active document; null while none is open.
        /// </summary>
        public UIDocument ActiveUIDocument { get; private set; }

        /// <summary>
        /// Stand-in: makes the document the active one, as opening it in Revit does.
        /// </summary>
        public UIDocument ActivateDocument(DB.Document document)
        {
            ActiveUIDocument = new UIDocument(document);
            return ActiveUIDocument;
        }
    }
}
