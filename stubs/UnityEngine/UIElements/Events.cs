// Stand-in for UnityEngine.UIElements' events (Unity's UI Toolkit): pooled event objects that the
// host sends to an element with SendEvent.
using System;

namespace UnityEngine.UIElements
{
    public abstract class EventBase : IDisposable
    {
        public void Dispose() { }
    }

    public abstract class EventBase<T> : EventBase where T : EventBase<T>, new()
    {
        public static T GetPooled() => new T();
    }

    public class ClickEvent : EventBase<ClickEvent> { }
}
