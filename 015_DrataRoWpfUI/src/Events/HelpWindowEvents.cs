using Prism.Events;

namespace DrataRo.Wpf.UI.Events
{
    /// <summary>
    /// Asks the help side window to show the page of a help key.
    /// </summary>
    public class UpdateToolTipHelpWindowEvent : PubSubEvent<UpdateToolTipHelpWindowPayload>
    {
    }

    /// <summary>
    /// The help key to show.
    /// </summary>
    public class UpdateToolTipHelpWindowPayload
    {
        /// <summary>
        /// Key of the help page.
        /// </summary>
        public string HelpKey { get; set; }
    }

    /// <summary>
    /// Tells the help side window where the main window now is, so it can follow it.
    /// </summary>
    public class MainWindowLocationChangedEvent : PubSubEvent<MainWindowLocationChangedPayload>
    {
    }

    /// <summary>
    /// The main window's new position.
    /// </summary>
    public class MainWindowLocationChangedPayload
    {
        /// <summary>
        /// Left edge of the main window.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Top edge of the main window.
        /// </summary>
        public double Top { get; set; }
    }

    /// <summary>
    /// Published when the user presses the window chrome's sync button: the help side window then
    /// downloads the help pages for offline use.
    /// </summary>
    public class PressWindowsChromeSyncButtonEvent : PubSubEvent
    {
    }
}
