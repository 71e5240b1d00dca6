using Prism.Events;

namespace DrataRo.SmartBrowser.Common.Cloud.Events
{
    /// <summary>
    /// Published by the ApiClient after a sign-in, with the signed-in user.
    /// </summary>
    public class OnLoginEvent<T> : PubSubEvent<T>
    {
    }
}
