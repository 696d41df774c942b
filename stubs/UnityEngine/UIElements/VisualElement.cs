// Stand-in for UnityEngine.UIElements' VisualElement, its callbacks and the Q queries (Unity's UI
// Toolkit). Nothing is laid out or drawn; the host builds the tree and sends the events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UIElements
{
    public delegate void EventCallback<in TEventType>(TEventType evt);

    public abstract class CallbackEventHandler
    {
        private readonly List<(Type type, Delegate callback)> callbacks = new List<(Type, Delegate)>();

        public void RegisterCallback<TEventType>(EventCallback<TEventType> callback) where TEventType : EventBase<TEventType>, new()
        {
            if (!callbacks.Contains((typeof(TEventType), callback))) callbacks.Add((typeof(TEventType), callback));
        }

        public void UnregisterCallback<TEventType>(EventCallback<TEventType> callback) where TEventType : EventBase<TEventType>, new()
        {
            callbacks.Remove((typeof(TEventType), callback));
        }

        /// <summary>Runs the callbacks registered for the event's type on this element.</summary>
        public void SendEvent(EventBase e)
        {
            foreach (var c in callbacks.Where(c => c.type == e.GetType()).ToArray()) c.callback.DynamicInvoke(e);
        }
    }

    public class VisualElement : CallbackEventHandler
    {
        private readonly List<VisualElement> children = new List<VisualElement>();

        public string name { get; set; }

        public VisualElement parent { get; private set; }

        public IStyle style { get; } = new InlineStyle();

        public ITransform transform { get; } = new ElementTransform();

        public void MarkDirtyRepaint() { }

        public void Add(VisualElement child)
        {
            child.parent?.children.Remove(child);
            child.parent = this;
            children.Add(child);
        }

        /// <summary>This element and its descendants, depth first.</summary>
        internal IEnumerable<VisualElement> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children)
            {
                foreach (var d in c.SelfAndDescendants()) yield return d;
            }
        }
    }

    public static class UQueryExtensions
    {
        public static VisualElement Q(this VisualElement e, string name = null, string className = null) => e.Q<VisualElement>(name);

        public static T Q<T>(this VisualElement e, string name = null, params string[] classes) where T : VisualElement =>
            e.SelfAndDescendants().OfType<T>().FirstOrDefault(v => name == null || v.name == name);
    }

    /// <summary>A click (a ClickEvent sent to it) raises clicked, as its Clickable does.</summary>
    public class Button : VisualElement
    {
        public event Action clicked;

        public Button()
        {
            RegisterCallback<ClickEvent>(e => clicked?.Invoke());
        }
    }
}
