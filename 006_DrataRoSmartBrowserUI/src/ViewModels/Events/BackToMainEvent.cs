using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Events
{
    /// <summary>
    /// Published by an options side panel when it closes; the options view model answers by
    /// showing the library tree and the option menu again.
    /// </summary>
    public class BackToMainEvent : PubSubEvent
    {
    }
}
