using Prism.Events;

namespace DrataRo.SmartBrowser.Common.Cloud.Events
{
    /// <summary>
    /// Published by the ApiClient after a sign-out.
    /// </summary>
    public class OnLogoutEvent : PubSubEvent
    {
    }
}
