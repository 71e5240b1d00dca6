// Stand-in for Revit's task dialog and the document's user interface (Autodesk.Revit.UI.TaskDialog,
// UIDocument). There is no Revit window to show a dialog in: it is written to the console as
// "[TaskDialog] title: instruction" and closes with its only button. A placement request is kept
// as the UIDocument's posted request (Revit queues it and starts the placement tool).
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult
    {
        Close = 8
    }

    /// <summary>
    /// A message dialog of Revit's own style.
    /// </summary>
    public partial class TaskDialog
    {
        /// <summary>
        /// Shows the message with a Close button and returns the button that closed it.
        /// </summary>
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine("[TaskDialog] " + title + ": " + mainInstruction);
            return TaskDialogResult.Close;
        }
    }

    /// <summary>
    /// A document as the user interface sees it.
    /// </summary>
    public partial class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        public Document Document { get; }

        /// <summary>
        /// Stand-in: the type of the last placement request, until Revit would take it up.
        /// </summary>
        public ElementType PostedPlacementType { get; private set; }

        /// <summary>
        /// Asks Revit to let the user place instances of the type once the current API call ends.
        /// </summary>
        public void PostRequestForElementTypePlacement(ElementType elementType)
        {
            if (elementType == null || elementType.Document != Document)
            {
                throw new ArgumentException("The type is not an element of this document.", nameof(elementType));
            }
            PostedPlacementType = elementType;
        }
    }
}
