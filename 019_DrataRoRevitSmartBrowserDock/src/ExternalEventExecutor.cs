using System;
using System.Collections.Concurrent;
using Autodesk.Revit.UI;
using DrataRo.Common.Excecutors.Interfaces;

namespace DrataRo.Revit.SmartBrowserDock
{
    /// <summary>
    /// Runs the browser's tasks where the Revit API may be called: the pane is modeless, so each
    /// task is queued and run by Revit through an external event. Created in OnStartup (API
    /// context).
    /// </summary>
    public class ExternalEventExecutor : IExecutor<Action>, IExternalEventHandler
    {
        private readonly ConcurrentQueue<Action> _tasks = new ConcurrentQueue<Action>();
        private readonly ExternalEvent _externalEvent;

        public ExternalEventExecutor()
        {
            _externalEvent = ExternalEvent.Create(this);
        }

        /// <summary>
        /// Revit's UI application, set once Revit has started.
        /// </summary>
        public UIApplication UiApp { get; set; }

        /// <summary>
        /// Queues the task and asks Revit to run the queue.
        /// </summary>
        public void Execute(Action task)
        {
            _tasks.Enqueue(task);
            _externalEvent.Raise();
        }

        /// <summary>
        /// Revit runs the queued tasks in order; a failing task does not stop the others.
        /// </summary>
        void IExternalEventHandler.Execute(UIApplication app)
        {
            while (_tasks.TryDequeue(out Action task))
            {
                try
                {
                    task();
                }
                catch (Exception)
                {
                }
            }
        }

        public string GetName()
        {
            return "DrataRo Smart Browser";
        }
    }
}
