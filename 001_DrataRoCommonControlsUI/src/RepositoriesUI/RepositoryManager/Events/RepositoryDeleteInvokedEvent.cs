using Prism.Events;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    /// <summary>
    /// Raised without payload for Delete; RepositoryDeleteEvent carries the configuration to remove.
    /// </summary>
    public class RepositoryDeleteInvokedEvent : PubSubEvent
    {
    }

    /// <summary>
    /// Carries the configuration to remove from the repository.
    /// </summary>
    public class RepositoryDeleteEvent<T> : PubSubEvent<T>
    {
    }
}
