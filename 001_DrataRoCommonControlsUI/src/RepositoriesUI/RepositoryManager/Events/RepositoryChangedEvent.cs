/*
 * Declares an empty Prism pub-sub event whose subscribers receive a payload of type T.
 */
using Prism.Events;

namespace DrataRo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public  class RepositoryChangedEvent<T> : PubSubEvent<T>
    {

    }
}
