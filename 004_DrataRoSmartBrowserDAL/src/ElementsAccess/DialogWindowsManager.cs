using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace DrataRo.SmartBrowser.DAL.ElementsAccess
{
    /// <summary>
    /// Answers the dialogs Revit raises while families are opened one after another, so that a
    /// batch read is not stopped by a dialog waiting for the user.
    /// </summary>
    public static class DialogWindowsManager
    {
        /// <summary>
        /// Closes a task dialog and confirms any other dialog. Errors are ignored.
        /// </summary>
        public static void Application_DialogBoxShowing(object sender, DialogBoxShowingEventArgs e)
        {
            try
            {
                if (e is TaskDialogShowingEventArgs)
                {
                    e.OverrideResult((int)TaskDialogResult.Close);
                }
                else
                {
                    // IDOK of a message box.
                    e.OverrideResult(1);
                }
            }
            catch
            {
            }
        }
    }
}
