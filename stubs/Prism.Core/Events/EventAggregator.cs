// Stand-in for Prism (Prism.Core): event aggregator with synchronous, publisher-thread pub/sub events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    public class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        private readonly Guid _token = Guid.NewGuid();

        public bool Equals(SubscriptionToken other) => other != null && other._token == _token;

        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);

        public override int GetHashCode() => _token.GetHashCode();
    }

    public abstract class EventBase
    {
        private readonly List<(SubscriptionToken Token, Delegate Handler)> _subscriptions = new List<(SubscriptionToken, Delegate)>();

        protected SubscriptionToken InternalSubscribe(Delegate handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }
            var token = new SubscriptionToken();
            lock (_subscriptions)
            {
                // Each handler is kept by a strong reference until it is unsubscribed. Prism's
                // default Subscribe keeps only a weak reference to the handler, so there a
                // subscriber that nothing else references can be collected.
                _subscriptions.Add((token, handler));
            }
            return token;
        }

        protected void InternalPublish(Action<Delegate> invoke)
        {
            List<Delegate> snapshot;
            lock (_subscriptions)
            {
                snapshot = _subscriptions.Select(s => s.Handler).ToList();
            }
            foreach (var handler in snapshot)
            {
                invoke(handler);
            }
        }

        protected void InternalUnsubscribe(Delegate handler)
        {
            lock (_subscriptions)
            {
                var index = _subscriptions.FindIndex(s => Equals(s.Handler, handler));
                if (index >= 0)
                {
                    _subscriptions.RemoveAt(index);
                }
            }
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Token.Equals(token));
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Handlers here always run synchronously on the publishing thread. Prism's PubSubEvent
        /// also offers Subscribe overloads that take a ThreadOption, a keep-alive flag and a
        /// filter; none of them exist in this stub.
        /// </summary>
        public virtual SubscriptionToken Subscribe(Action action) => InternalSubscribe(action);

        public virtual void Publish() => InternalPublish(h => ((Action)h)());

        public virtual void Unsubscribe(Action subscriber) => InternalUnsubscribe(subscriber);
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public virtual SubscriptionToken Subscribe(Action<TPayload> action) => InternalSubscribe(action);

        public virtual void Publish(TPayload payload) => InternalPublish(h => ((Action<TPayload>)h)(payload));

        public virtual void Unsubscribe(Action<TPayload> subscriber) => InternalUnsubscribe(subscriber);
    }
}
