// Stand-in for Revit's task dialog (Autodesk.Revit.UI.TaskDialog). There is no Revit window to
// show it in: the dialog is written to the console as "[TaskDialog] title: instruction" and closes
// with its only button.
using System;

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
}
