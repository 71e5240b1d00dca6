using System;
using DrataRo.Common.Excecutors.Interfaces;

namespace DrataRo.Common.Excecutors.AppDomainBasedStatic
{
    /// <summary>
    /// Runs tasks through the add-in's executor kept in an AppDomain data slot, so code that holds
    /// no executor can still reach the Revit API.
    /// </summary>
    public static class TaskExecutor
    {
        private const string ExecutorSlot = "DrataRo.Common.Excecutors.TaskExecutor";

        /// <summary>
        /// Keeps the executor for the session (the add-in sets it at start).
        /// </summary>
        public static void SetExecutor(IExecutor<Action> executor)
        {
            AppDomain.CurrentDomain.SetData(ExecutorSlot, executor);
        }

        /// <summary>
        /// Runs the task through the session's executor (modeless windows), or at once when none is
        /// set (modal dialogs, which already run in Revit API context).
        /// </summary>
        public static void ExecuteTaskModalOrModless(Action task)
        {
            if (AppDomain.CurrentDomain.GetData(ExecutorSlot) is IExecutor<Action> executor)
            {
                executor.Execute(task);
            }
            else
            {
                task();
            }
        }
    }
}
