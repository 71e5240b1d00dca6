using Autodesk.Revit.UI;

namespace DrataRo.Common.Excecutors.Interfaces
{
    /// <summary>
    /// Runs tasks where the Revit API may be called, for windows that run outside it (modeless
    /// windows, the dockable pane).
    /// </summary>
    public interface IExecutor<T>
    {
        /// <summary>
        /// Revit's UI application.
        /// </summary>
        UIApplication UiApp { get; }

        /// <summary>
        /// Runs the task in Revit API context.
        /// </summary>
        void Execute(T task);
    }
}
