using System;
using System.Threading;

namespace DrataRo.Wpf.UI.Base
{
    /// <summary>
    /// Runs an action only after calls have stopped for the given time: each Debounce call cancels
    /// the pending one and starts the wait again. The actions run on the thread that created the
    /// debouncer (the UI thread of a view model) when it has a synchronization context, otherwise
    /// on the timer's thread.
    /// </summary>
    public class Debouncer
    {
        private readonly int _milliseconds;
        private readonly SynchronizationContext _context;
        private readonly object _lock = new object();
        private Timer _timer;
        private int _generation;

        /// <summary>
        /// A debouncer waiting the given number of milliseconds of quiet time.
        /// </summary>
        public Debouncer(int milliseconds)
        {
            _milliseconds = milliseconds;
            _context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Restarts the wait; when it ends without another call, runs action and then afterAction.
        /// </summary>
        public void Debounce(Action action, Action afterAction = null)
        {
            lock (_lock)
            {
                _timer?.Dispose();
                int generation = ++_generation;
                _timer = new Timer(_ => Run(generation, action, afterAction), null, _milliseconds, Timeout.Infinite);
            }
        }

        private void Run(int generation, Action action, Action afterAction)
        {
            lock (_lock)
            {
                if (generation != _generation)
                {
                    return;
                }
                _timer?.Dispose();
                _timer = null;
            }

            SendOrPostCallback run = _ =>
            {
                action?.Invoke();
                afterAction?.Invoke();
            };
            if (_context != null)
            {
                _context.Post(run, null);
            }
            else
            {
                run(null);
            }
        }
    }
}
