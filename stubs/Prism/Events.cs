// Stand-in for Prism.Core's event aggregator (Prism.Events), which the package registry does not
// serve: events looked up by type, subscribers kept with strong references and called on the
// publisher's thread, in subscription order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    /// <summary>
    /// Hands out one instance of each event type.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Returns the single instance of the event type, created on first use.
        /// </summary>
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Keeps one instance per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        /// <summary>
        /// Returns the single instance of the event type, created on first use.
        /// </summary>
        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out EventBase existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Identifies one subscription, for Unsubscribe.
    /// </summary>
    public class SubscriptionToken
    {
    }

    /// <summary>
    /// Base of events: keeps the subscribers and calls them on publish.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Delegate>> _subscriptions = new List<KeyValuePair<SubscriptionToken, Delegate>>();

        /// <summary>
        /// Adds a subscriber and returns its token.
        /// </summary>
        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            var token = new SubscriptionToken();
            lock (_subscriptions)
            {
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, action));
            }
            return token;
        }

        /// <summary>
        /// The subscribers at this moment, in subscription order; subscribers added while a publish
        /// runs wait for the next publish.
        /// </summary>
        protected Delegate[] GetSubscribers()
        {
            lock (_subscriptions)
            {
                return _subscriptions.Select(s => s.Value).ToArray();
            }
        }

        /// <summary>
        /// Removes the first subscription of this action.
        /// </summary>
        protected void InternalUnsubscribe(Delegate action)
        {
            lock (_subscriptions)
            {
                int index = _subscriptions.FindIndex(s => Equals(s.Value, action));
                if (index >= 0)
                {
                    _subscriptions.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Removes the subscription of the token.
        /// </summary>
        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Key == token);
            }
        }
    }

    /// <summary>
    /// An event without payload.
    /// </summary>
    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Calls the action on each publish.
        /// </summary>
        public SubscriptionToken Subscribe(Action action)
        {
            return InternalSubscribe(action);
        }

        /// <summary>
        /// Calls every subscriber.
        /// </summary>
        public void Publish()
        {
            foreach (Action subscriber in GetSubscribers())
            {
                subscriber();
            }
        }

        /// <summary>
        /// Removes the action's subscription.
        /// </summary>
        public void Unsubscribe(Action action)
        {
            InternalUnsubscribe(action);
        }
    }

    /// <summary>
    /// An event that carries a payload to its subscribers.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// Calls the action with the payload on each publish.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return InternalSubscribe(action);
        }

        /// <summary>
        /// Calls every subscriber with the payload.
        /// </summary>
        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> subscriber in GetSubscribers())
            {
                subscriber(payload);
            }
        }

        /// <summary>
        /// Removes the action's subscription.
        /// </summary>
        public void Unsubscribe(Action<TPayload> action)
        {
            InternalUnsubscribe(action);
        }
    }
}
