using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Threading;

namespace DrataRo.Wpf.UI.Base
{
    /// <summary>
    /// Runs an action only after calls have stopped for the given time: each Debounce call cancels
    /// the pending one and starts the wait again. The actions run on the thread that created the
    /// debouncer (the UI thread of a view model): through its synchronization context, or its WPF
    /// dispatcher when it has none.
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
            _context = SynchronizationContext.Current ?? DispatcherContext();
        }

        /// <summary>
        /// The context of the creating thread's WPF dispatcher, for a UI thread that has no
        /// synchronization context installed yet. Kept apart so that code running without WPF never
        /// loads the dispatcher types.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static SynchronizationContext DispatcherContext()
        {
            return new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher);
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
            _context.Post(run, null);
        }
    }
}
