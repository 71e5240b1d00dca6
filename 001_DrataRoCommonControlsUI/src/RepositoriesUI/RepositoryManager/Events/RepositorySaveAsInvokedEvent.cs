/*
 * Defines a payload-free Prism event and a companion event that carries a value of type T.
 */
using Prism.Events;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public class RepositorySaveAsInvokedEvent : PubSubEvent
    {

    }

    public class RepositorySaveAsEvent<T> : PubSubEvent<T>
    {

    }
}
