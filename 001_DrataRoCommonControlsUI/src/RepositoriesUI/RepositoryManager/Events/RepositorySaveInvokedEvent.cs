/*
 * Provides two Prism event types, one without arguments and one with an argument of type T.
 */
using Prism.Events;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public class RepositorySaveInvokedEvent : PubSubEvent
    {

    }

    public class RepositorySaveEvent<T> : PubSubEvent<T>
    {

    }
}
