using Prism.Events;

namespace DrataRo.Wpf.UI.Base
{
    /// <summary>
    /// Holds the one event aggregator through which the library's windows talk to each other (the
    /// main window and the help side window).
    /// </summary>
    public static class EventAgregatorProvider
    {
        private static readonly object _lock = new object();
        private static IEventAggregator _eventAggregator;

        /// <summary>
        /// Returns the process-wide aggregator, created on first use.
        /// </summary>
        public static IEventAggregator GetWpfUIEventAggregator()
        {
            lock (_lock)
            {
                if (_eventAggregator == null)
                {
                    _eventAggregator = new EventAggregator();
                }
                return _eventAggregator;
            }
        }
    }
}
