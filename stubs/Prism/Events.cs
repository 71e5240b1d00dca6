// Stand-in for Prism.Core's event aggregator (Prism.Events), which the package registry does not
// serve: events looked up by type, subscribers kept with strong references and called on the
// publisher's thread, in subscription order.
using System;
using System.Collections.Generic;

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
    /// Base of events: keeps the subscribers and calls them on publish.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Delegate> _subscriptions = new List<Delegate>();

        /// <summary>
        /// Adds a subscriber.
        /// </summary>
        protected void InternalSubscribe(Delegate action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            lock (_subscriptions)
            {
                _subscriptions.Add(action);
            }
        }

        /// <summary>
        /// The subscribers at this moment, in subscription order; subscribers added while a publish
        /// runs wait for the next publish.
        /// </summary>
        protected Delegate[] GetSubscribers()
        {
            lock (_subscriptions)
            {
                return _subscriptions.ToArray();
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
        public void Subscribe(Action action)
        {
            InternalSubscribe(action);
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
    }

    /// <summary>
    /// An event that carries a payload to its subscribers.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// Calls the action with the payload on each publish.
        /// </summary>
        public void Subscribe(Action<TPayload> action)
        {
            InternalSubscribe(action);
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
    }
}
