using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Events
{
    /// <summary>
    /// Published when a library was removed from the list, from the cloud or deleted, so that the
    /// browser's list of libraries is read again.
    /// </summary>
    public class BucketsListViewEvent : PubSubEvent
    {
    }
}
