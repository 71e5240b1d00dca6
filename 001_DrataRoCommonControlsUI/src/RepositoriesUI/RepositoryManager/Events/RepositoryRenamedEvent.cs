/*
 * Declares two empty Prism events: one without a payload and one carrying a payload of type T.
 */
using Prism.Events;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public class RepositoryRenameInvokedEvent : PubSubEvent
    {

    }

    public class RepositoryRenameEvent<T> : PubSubEvent<T>
    {

    }
}
