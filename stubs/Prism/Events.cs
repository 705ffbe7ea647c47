// Stand-in for Prism (Prism.Events): one event object per type, each calling its subscribers in
// order, written from this project's callers because no registry here serves Prism.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        public TEvent GetEvent<TEvent>() where TEvent : new()
        {
            if (!_events.TryGetValue(typeof(TEvent), out object found))
            {
                found = new TEvent();
                _events.Add(typeof(TEvent), found);
            }
            return (TEvent)found;
        }
    }

    public class PubSubEvent<TPayload>
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action) => _subscribers.Add(action);

        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> subscriber in _subscribers.ToArray())
            {
                subscriber(payload);
            }
        }
    }
}
